using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides interoperability for parts of the framework that try to access the contexts of parameterless constructor database contexts in specific occasion but do not know about the specific generic type.
/// </summary>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbContextCache
{
	/// <summary>
	/// Gets a scoped instance of <see cref="DbContext"/>, created and registered when no previous context was registered.
	/// </summary>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>A <see cref="ICoreOwnerToken{T}"/> holding an instance of <see cref="DbContext"/>.</returns>
	public ICoreOwnerToken<object> GetContext(CancellationToken cancellationToken = default);

	/// <summary>
	/// Asynchronously gets a <see cref="Task{TResult}"/> that will see a scoped instance of <see cref="DbContext"/> get registered, or created and registered when no previous context was registered.
	/// </summary>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	/// <returns>A <see cref="Task{TResult}"/> that will return an instance of <see cref="DbContext"/>.</returns>
	public Task<ICoreOwnerToken<object>> GetContextAsync(CancellationToken cancellationToken = default);

	/// <summary>
	/// Ensure a scoped instance of <see cref="DbContext"/> is registered, or created and registered when no previous context was registered.
	/// </summary>
	/// <param name="cancellationToken">A token that may be used to cancel the operation.</param>
	public ICoreOwnerToken<object> EnsureCurrentContext(out bool initiated, CancellationToken cancellationToken = default);

	/// <summary>
	/// Gets the scoped instance of <see cref="DbContext"/>, or <see langword="null"/> when no scoped context was registered yet.
	/// </summary>
	/// <returns>An instance of <see cref="DbContext"/> or <see langword="null"/> when no context is registered yet.</returns>
	public object? AssertCurrentContext();
}

/// <summary>
/// Provides interoperability for parts of the framework that try to access the contexts of parameterless constructor database contexts.
/// </summary>
/// <typeparam name="TDbContext">The <see cref="Type"/> the <see cref="DbContext"/> can be casted to.</typeparam>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbContextCache<TDbContext> : IDataDbContextCache where TDbContext : class
{
	/// <summary>
	/// <inheritdoc cref="GetContext" path="/summary"/>
	/// </summary>
	/// <param name="cancellationToken"><inheritdoc cref="GetContext" path="/param[@name = 'cancellationToken']"/></param>
	/// <returns><inheritdoc cref="GetContext" path="/returns"/></returns>
	public new ICoreOwnerToken<TDbContext> GetContext(CancellationToken cancellationToken = default);

	/// <summary>
	/// <inheritdoc cref="GetContextAsync" path="/summary"/>
	/// </summary>
	/// <param name="cancellationToken"><inheritdoc cref="GetContextAsync" path="/param[@name = 'cancellationToken']"/></param>
	/// <returns><inheritdoc cref="GetContextAsync" path="/returns"/></returns>
	public new Task<ICoreOwnerToken<TDbContext>> GetContextAsync(CancellationToken cancellationToken = default);

	/// <summary>
	/// <inheritdoc cref="EnsureCurrentContext" path="/summary"/>
	/// </summary>
	/// <param name="cancellationToken"><inheritdoc cref="EnsureCurrentContext" path="/param[@name = 'cancellationToken']"/></param>
	public new ICoreOwnerToken<TDbContext> EnsureCurrentContext(out bool initiated, CancellationToken cancellationToken = default);

	/// <summary>
	/// <inheritdoc cref="AssertCurrentContext" path="/summary"/>
	/// </summary>
	/// <returns><inheritdoc cref="AssertCurrentContext" path="/returns"/></returns>
	public new TDbContext? AssertCurrentContext();
}
