/*
 * Declares an int-to-bool converter with an integer Comparand and a bool OrEqual.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreInt32IsGreaterThanConverter : ICoreValueConverter<int, bool>
    {
        int Comparand
        {
            get;
            set;
        }

        bool OrEqual
        {
            get;
            set;
        }
    }
}
