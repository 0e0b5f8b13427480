/*
 * Declares an int-to-double converter whose one setting is an integer Dividend.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreInt32DivideConverter : ICoreValueConverter<int, double>
    {
        int Dividend
        {
            get;
            set;
        }
    }
}
