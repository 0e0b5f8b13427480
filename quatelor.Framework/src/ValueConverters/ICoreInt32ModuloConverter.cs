/*
 * Declares an int-to-int converter whose one setting is an integer Dividend.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreInt32ModuloConverter : ICoreValueConverter<int, int>
    {
        int Dividend
        {
            get;
            set;
        }
    }
}
