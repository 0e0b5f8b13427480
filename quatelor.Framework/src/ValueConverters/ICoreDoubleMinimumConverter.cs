/*
 * Declares a multi-value converter that reduces doubles to one double, with a double
 * FallbackValue.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreDoubleMinimumConverter : ICoreMultiValueConverter<double, double>
    {
        double FallbackValue
        {
            get;
            set;
        }
    }
}
