/*
 * Declares a double-to-double converter whose single setting is named Dividend.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreDoubleDivideConverter : ICoreValueConverter<double, double>
    {
        double Dividend
        {
            get;
            set;
        }
    }
}
