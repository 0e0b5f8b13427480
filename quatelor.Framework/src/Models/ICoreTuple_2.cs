/*
 * Adds typed Item1 and Item2, and is covariant in both type arguments.
 */
namespace quatelor.Framework.Models
{
	public interface ICoreTuple<out TItem1, out TItem2> : ICoreTuple
    {
        TItem1 Item1
        {
            get;
        }

        TItem2 Item2
        {
            get;
        }
    }
}
