/*
 * Declares a double-to-double converter whose one setting is a double Addend.
 */
namespace quatelor.Framework.ValueConverters
{
    using quatelor.Framework.Enums;

	public interface ICoreDoubleAddConverter : ICoreValueConverter<double, double>
    {
        double Addend
        {
            get;
            set;
        }
    }
}
