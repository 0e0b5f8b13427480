/*
 * Declares a DateTime-to-DateTime converter with a single settable bool named Explicit.
 */
namespace quatelor.Framework.ValueConverters
{
	using System;

	public interface ICoreDateTimeToLocalConverter : ICoreValueConverter<DateTime, DateTime>
    {
        bool Explicit
        {
            get;
            set;
        }
    }
}
