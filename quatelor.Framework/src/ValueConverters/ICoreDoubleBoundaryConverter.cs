/*
 * Declares a double-to-double converter whose LowerBound and UpperBound are nullable, so each can
 * be null independently.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreDoubleBoundaryConverter : ICoreValueConverter<double, double>
    {
        double? LowerBound
        {
            get;
            set;
        }

        double? UpperBound
        {
            get;
            set;
        }
    }
}
