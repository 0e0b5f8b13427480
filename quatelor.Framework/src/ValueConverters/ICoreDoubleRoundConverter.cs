/*
 * Declares a double-to-double converter with an integer DecimalPlaces setting.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreDoubleRoundConverter : ICoreValueConverter<double, double>
    {
        int DecimalPlaces
        {
            get;
            set;
        }
    }
}
