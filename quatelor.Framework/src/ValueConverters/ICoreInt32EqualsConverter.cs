/*
 * Declares an int-to-bool converter with only an integer Comparand and no Variance.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreInt32EqualsConverter : ICoreValueConverter<int, bool>
    {
        int Comparand
        {
            get;
            set;
        }
    }
}
