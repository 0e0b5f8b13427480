/*
 * Adds typed Item1 to Item3. Covariance lets an ICoreTuple<string, int, int> pass as an
 * ICoreTuple<object, int, int>.
 */
namespace quatelor.Framework.Models
{
	public interface ICoreTuple<out TItem1, out TItem2, out TItem3> : ICoreTuple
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
    }
}
