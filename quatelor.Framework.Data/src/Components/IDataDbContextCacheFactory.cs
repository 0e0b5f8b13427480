/*
 * Creates a context cache from a typed adapter. The cache is returned wrapped in an
 * ICoreOwnerToken rather than bare.
 */
namespace quatelor.Framework.Components;
using System.Diagnostics.CodeAnalysis;

using quatelor.Framework.Models;

[CLSCompliant(true)]
public interface IDataDbContextCacheFactory
{
  ICoreOwnerToken<IDataDbContextCache<TDbContext>> CreateCache<TDbContext>(IDataDbContextCacheAdapter<TDbContext> adapter)
    where TDbContext : class;
}
