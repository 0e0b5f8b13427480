/*
 * Declares a multi-value converter that reduces ints to one int, with an int FallbackValue.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreInt32MinimumConverter : ICoreMultiValueConverter<int, int>
    {
        int FallbackValue
        {
            get;
            set;
        }
    }
}
