/*
 * Declares a multi-value double converter that produces a double, with a FallbackValue setting.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreDoubleSumConverter : ICoreMultiValueConverter<double, double>
    {
        double FallbackValue
        {
            get;
            set;
        }
    }
}
