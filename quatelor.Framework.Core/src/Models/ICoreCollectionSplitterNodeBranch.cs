/*
 * Branch exposing its splitter nodes and updating an item's counter from old to new.
 */
namespace quatelor.Framework.Models;
internal interface ICoreCollectionSplitterNodeBranch<TItem>
{
  CoreArrayList<CoreCollectionSplitterNode<TItem>> Nodes { get; }
  void UpdateCounter(TItem item, int oldCounter, int newCounter);
}
