/*
 * Creates context caches for a context type without an explicit adapter, taking an optional
 * NCObject and optional beforeOpen and afterClose callbacks. TryCreateCache reports success as a
 * bool, and MaybeNullWhen(false) marks its out token as possibly null when it returns false.
 * CreateCache returns the token directly.
 */
namespace quatelor.Framework.Components;
using System.Diagnostics.CodeAnalysis;

using quatelor.Framework.Models;

[CLSCompliant(true)]
public interface IDataDbContextIOCCacheFactory
{
  bool TryCreateCache<TDbContext>([MaybeNullWhen(false)] out ICoreOwnerToken<IDataDbContextCache<TDbContext>>? cacheToken, NCObject? provider = default, Action<TDbContext>? beforeOpen = default, Action<TDbContext>? afterClose = default)
    where TDbContext : class;
  ICoreOwnerToken<IDataDbContextCache<TDbContext>> CreateCache<TDbContext>(NCObject? context = default, Action<TDbContext>? beforeOpen = default, Action<TDbContext>? afterClose = default)
    where TDbContext : class;
}
