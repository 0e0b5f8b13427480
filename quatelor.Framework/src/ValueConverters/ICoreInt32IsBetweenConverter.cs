/*
 * Declares an int-to-bool converter with integer LowerBound and UpperBound, plus one bool per
 * bound: IncludeLowerBound and IncludeUpperBound.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreInt32IsBetweenConverter : ICoreValueConverter<int, bool>
    {
        int LowerBound
        {
            get;
            set;
        }

        int UpperBound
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
