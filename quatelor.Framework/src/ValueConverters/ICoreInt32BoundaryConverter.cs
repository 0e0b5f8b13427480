/*
 * Declares an int-to-int converter with nullable LowerBound and UpperBound, each of which can be
 * set to null on its own.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreInt32BoundaryConverter : ICoreValueConverter<int, int>
    {
        int? LowerBound
        {
            get;
            set;
        }

        int? UpperBound
        {
            get;
            set;
        }
    }
}
