/*
 * Adds typed Item1 to Item4. Each type argument is covariant, so a reference item type can widen
 * to one of its base types.
 */
namespace quatelor.Framework.Models
{
	public interface ICoreTuple<out TItem1, out TItem2, out TItem3, out TItem4> : ICoreTuple
    {
        TItem1 Item1
        {
            get;
        }

        TItem2 Item2
        {
            get;
        }

        TItem3 Item3
        {
            get;
        }

        TItem4 Item4
        {
            get;
        }
    }
}
