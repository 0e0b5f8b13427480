/*
 * Declares a multi-value converter from ints to one int, with an int FallbackValue.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreInt32MaximumConverter : ICoreMultiValueConverter<int, int>
    {
        int FallbackValue
        {
            get;
            set;
        }
    }
}
