/*
 * Declares a double-to-bool converter with a settable double Comparand and a bool OrEqual.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreDoubleIsGreaterThanConverter : ICoreValueConverter<double, bool>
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
