/*
 * Declares a double-to-bool converter with non-nullable LowerBound and UpperBound, plus a separate
 * bool for each bound: IncludeLowerBound and IncludeUpperBound.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreDoubleIsBetweenConverter : ICoreValueConverter<double, bool>
    {
        double LowerBound
        {
            get;
            set;
        }

        double UpperBound
        {
            get;
            set;
        }

        bool IncludeLowerBound
        {
            get;
            set;
        }

        bool IncludeUpperBound
        {
            get;
            set;
        }
    }
}
