/*
 * Declares a double-to-double converter whose single setting is a double Subtrahend.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreDoubleSubtractConverter : ICoreValueConverter<double, double>
    {
        double Subtrahend
        {
            get;
            set;
        }
    }
}
