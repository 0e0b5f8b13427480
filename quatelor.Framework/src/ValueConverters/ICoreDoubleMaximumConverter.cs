/*
 * Declares a multi-value converter from doubles to one double, with a FallbackValue setting.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreDoubleMaximumConverter : ICoreMultiValueConverter<double, double>
    {
        double FallbackValue
        {
            get;
            set;
        }
    }
}
