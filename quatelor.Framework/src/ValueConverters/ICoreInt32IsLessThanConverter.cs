/*
 * Declares an int-to-bool converter that pairs an integer Comparand with a bool OrEqual.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreInt32IsLessThanConverter : ICoreValueConverter<int, bool>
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
