/*
 * Declares a double-to-double converter with a double Replacement setting.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreFilterDoubleNaNConverter : ICoreValueConverter<double, double>
    {
        double Replacement
        {
            get;
            set;
        }
    }
}
