/*
 * Declares a double-to-double converter configured by a settable double Multiplier.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreDoubleMultiplyConverter : ICoreValueConverter<double, double>
    {
        double Multiplier
        {
            get;
            set;
        }
    }
}
