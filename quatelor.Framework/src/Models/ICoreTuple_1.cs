/*
 * Adds a typed Item to the untyped view; out makes it covariant.
 */
namespace quatelor.Framework.Models
{
	public interface ICoreTuple<out TItem> : ICoreTuple
    {
        TItem Item
        {
            get;
        }
    }
}
