/*
 * Node callbacks for property changes and for recycling a splitter node.
 */
namespace quatelor.Framework.Models;
internal interface ICoreCollectionSplitterNodeAdapter<TItem>
{
  void OnPropertyChanged(CoreCollectionSplitterNode<TItem> node, string propertyName);
  bool Recycle(CoreCollectionSplitterNode<TItem> node);
}
