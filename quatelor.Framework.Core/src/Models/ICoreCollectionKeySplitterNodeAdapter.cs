/*
 * Per-item callbacks for a key-splitter node: read an item's key, compare keys, filter property
 * changes, report key changes and recycle the node.
 */
namespace quatelor.Framework.Models;
internal interface ICoreCollectionKeySplitterNodeAdapter<TItem,TKey>
{
  bool IsPropertyAffected(string propertyName);
  TKey GetKey(TItem item);
  bool AreEqual(TKey a, TKey b);
  void OnKeyChanged(CoreCollectionKeySplitterNode<TItem, TKey> node, TKey oldKey, TKey newKey);
  bool Recycle(CoreCollectionKeySplitterNode<TItem, TKey> node);
}
