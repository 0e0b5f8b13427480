/*
 * Declares a multi-value converter from doubles to one double, with a double FallbackValue.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreDoubleAverageConverter : ICoreMultiValueConverter<double, double>
    {
        double FallbackValue
        {
            get;
            set;
        }
    }
}
