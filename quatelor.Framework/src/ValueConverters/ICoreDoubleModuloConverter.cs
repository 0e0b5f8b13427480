/*
 * Declares a double-to-double converter whose single setting is a double named Dividend.
 */
namespace quatelor.Framework.ValueConverters
{
    using quatelor.Framework.Enums;

	public interface ICoreDoubleModuloConverter : ICoreValueConverter<double, double>
    {
        double Dividend
        {
            get;
            set;
        }
    }
}
