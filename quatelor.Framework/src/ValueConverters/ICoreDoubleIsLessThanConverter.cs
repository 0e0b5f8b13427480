/*
 * Declares a double-to-bool converter that pairs a double Comparand with a bool OrEqual setting.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreDoubleIsLessThanConverter : ICoreValueConverter<double, bool>
    {
        double Comparand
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
