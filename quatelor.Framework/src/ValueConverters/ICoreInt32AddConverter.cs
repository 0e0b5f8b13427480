/*
 * Declares an int-to-int converter configured by an integer Addend.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreInt32AddConverter : ICoreValueConverter<int, int>
    {
        int Addend
        {
            get;
            set;
        }
    }
}
