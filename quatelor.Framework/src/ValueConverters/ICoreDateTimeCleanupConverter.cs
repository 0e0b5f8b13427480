/*
 * Declares a DateTime-to-DateTime converter whose UseUtc setting is an eCoreTriState rather than a
 * bool.
 */
namespace quatelor.Framework.ValueConverters
{
    using System;
    using quatelor.Framework.Enums;

	public interface ICoreDateTimeCleanupConverter : ICoreValueConverter<DateTime, DateTime>
    {
        eCoreTriState UseUtc
        {
            get;
            set;
        }
    }
}
