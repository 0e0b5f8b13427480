/*
 * Declares a multi-value converter from ints to a double, with a double FallbackValue.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreInt32AverageConverter : ICoreMultiValueConverter<int, double>
    {
        double FallbackValue
        {
            get;
            set;
        }
    }
}
