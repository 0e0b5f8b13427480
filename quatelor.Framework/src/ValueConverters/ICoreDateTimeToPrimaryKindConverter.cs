/*
 * Declares a DateTime-to-DateTime converter whose only setting is a bool named Explicit.
 */
namespace quatelor.Framework.ValueConverters
{
	using System;

	public interface ICoreDateTimeToPrimaryKindConverter : ICoreValueConverter<DateTime, DateTime>
    {
        bool Explicit
        {
            get;
            set;
        }
    }
}
