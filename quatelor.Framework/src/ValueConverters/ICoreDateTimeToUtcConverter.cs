/*
 * Declares a DateTime-to-DateTime converter with one settable bool, Explicit.
 */
namespace quatelor.Framework.ValueConverters
{
	using System;

	public interface ICoreDateTimeToUtcConverter : ICoreValueConverter<DateTime, DateTime>
    {
        bool Explicit
        {
            get;
            set;
        }
    }
}
