/*
 * Declares a converter from bool to TTargetValue that holds a settable TrueValue and FalseValue of
 * the target type.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreBooleanConverter<TTargetValue> : ICoreValueConverter<bool, TTargetValue>
    {
        TTargetValue TrueValue
        {
            get;
            set;
        }

        TTargetValue FalseValue
        {
            get;
            set;
        }
    }
}
