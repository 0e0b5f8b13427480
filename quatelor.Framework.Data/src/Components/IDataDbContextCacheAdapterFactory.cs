/*
 * Builds cache adapters for contexts derived from a base context type. The non-generic factory
 * takes the context Type plus untyped beforeOpen and afterClose delegates. The generic factory,
 * contravariant in TDbContextBase, takes Action<TDbContext> callbacks and constrains TDbContext to
 * that base. The generic adapter adds a typed counterpart for each object-based lifecycle member.
 */
namespace quatelor.Framework.Components;
using System.Reflection;

[CLSCompliant(true)]
public interface IDataDbContextCacheAdapterFactory
{
  Type TypeOfContextBase { get; }
  TypeInfo TypeInfoOfContextBase { get; }
  IDataDbContextCacheAdapter CreateCacheAdapter(Type typeOfContext, Delegate? beforeOpen, Delegate? afterClose);
}

[CLSCompliant(true)]
public interface IDataDbContextCacheAdapterFactory<in TDbContextBase> : IDataDbContextCacheAdapterFactory
  where TDbContextBase : class
{
  /// <summary>
  /// All three arguments have defaults, so the method can be called with none. Because
  /// TDbContextBase is declared in, a factory for a base type can be used where a factory for a
  /// more derived base is expected.
  /// </summary>
  IDataDbContextCacheAdapter<TDbContext> CreateCacheAdapter<TDbContext>(NCObject? context = default, Action<TDbContext>? beforeOpen = default, Action<TDbContext>? afterClose = default)
    where TDbContext : class, TDbContextBase;
}

[CLSCompliant(true)]
public interface IDataDbContextCacheAdapter <TDbContext>: IDataDbContextCacheAdapter
  where TDbContext : class
{
  /// <summary>
  /// Create is annotated as returning a nullable TDbContext, so callers have to allow for null.
  /// </summary>
  TDbContext? Create();
  void Open(TDbContext context, CancellationToken cancellationToken = default);
  Task OpenAsync(TDbContext context, CancellationToken cancellationToken = default);
  void Close(TDbContext context);
  Task CloseAsync(TDbContext context);
  bool CanReuse(TDbContext context);
  void Cleanup(TDbContext context);
}
