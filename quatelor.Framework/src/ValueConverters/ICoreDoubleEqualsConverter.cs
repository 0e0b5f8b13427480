/*
 * Declares a double-to-bool converter with a Comparand and a Variance, both settable doubles.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreDoubleEqualsConverter : ICoreValueConverter<double, bool>
    {
        double Comparand
        {
            get;
            set;
        }

        double Variance
        {
            get;
            set;
        }
    }
}
