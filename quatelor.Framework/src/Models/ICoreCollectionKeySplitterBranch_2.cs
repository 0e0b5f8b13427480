/*
 * Key splitter branch with a covariant, strongly typed Key property.
 */
namespace quatelor.Framework.Models {
  public interface ICoreCollectionKeySplitterBranch<TItem, out TKey> : ICoreCollectionKeySplitterBranch<TItem> {
    TKey Key { get; }
  } // ICoreCollectionKeySplitterBranch
}// quatelor.Framework.Models
