/*
 * Single callback through which a splitter branch is suspended.
 */
namespace quatelor.Framework.Models;
internal interface ICoreCollectionSplitterBranchBaseAdapter<TClass, TInterface> where TClass : TInterface
{
  void SuspendBranch(CoreCollectionSplitterBranchBase<TClass, TInterface> branch);
}
