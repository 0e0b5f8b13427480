/*
 * Manages the lifecycle of one context type for a cache that works with untyped objects. It covers
 * creating, opening and closing (synchronously or asynchronously), a reuse check and cleanup, with
 * each context passed as object.
 */
namespace quatelor.Framework.Components;
using System.Reflection;

[CLSCompliant(true)]
public interface IDataDbContextCacheAdapter
{
  Type TypeOfContext { get; }
  TypeInfo TypeInfoOfContext { get; }
  object? CreateObject();
  void OpenObject(object context, CancellationToken cancellationToken = default);
  Task OpenObjectAsync(object context, CancellationToken cancellationToken = default);
  void CloseObject(object context);
  Task CloseObjectAsync(object context);
  bool CanReuseObject(object context);
  void CleanupObject(object context);
}
