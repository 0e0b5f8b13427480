using System;
using System.Linq.Expressions;

namespace quatelor.Framework.Models;
#if STANDS_TWICE // second copy; ICoreCollectionSplitterBranchFactory is built from CoreCollectionSplitterBranchFactory.cs
internal interface ICoreCollectionSplitterBranchFactory
{
  /// <summary>
  /// Key, priority and comparer are untyped; a factory from GetFactory matches them to the key
  /// type.
  /// </summary>
  ICoreOwnerToken<ICoreCollectionSplitterBranch> CreateBranch(CoreCollectionSplitterBase owner, LambdaExpression keySelector, object? expectedKey, object? priority, object? keyEqualityComparer);
}
#endif
internal interface ICoreCollectionSplitterBranchFactoryProvider
{
  /// <summary>
  /// Returns the factory for one key type, which builds typed branches.
  /// </summary>
  ICoreCollectionSplitterBranchFactory GetFactory(Type typeOfKey);
}
