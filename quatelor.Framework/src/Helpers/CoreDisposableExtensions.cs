using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Helpers
{
	/// <summary>
	/// Defines static helpers and extensions for use with <see cref="IDisposable"/> and <see cref="IAsyncDisposable"/>.
	/// </summary>
	public static class CoreDisposableExtensions
	{
		/// <summary>
		/// Returns a <see cref="IAsyncDisposable"/>, either by casting or by wrapping.
		/// </summary>
		/// <param name="instance">The <see cref="IAsyncDisposable"/> instance or <see langword="null"/>.</param>
		/// <returns>The <see cref="IAsyncDisposable"/> instance or a new <see cref="CoreDisposableWrapper"/> instance.</returns>
		[return: NotNullIfNotNull("instance")]
		public static IAsyncDisposable? AsAsyncDisposable(this IDisposable? instance)
		{
			// An instance that already supports async disposal is returned as is; any other is
			// wrapped so it can be awaited.
			return instance != null
				? instance is IAsyncDisposable asyncDisposable ? asyncDisposable : new CoreDisposableWrapper(instance)
				: null;
		}

		/// <summary>
		/// Returns a <see cref="IDisposable"/>, either by casting or by wrapping.
		/// </summary>
		/// <param name="instance">The <see cref="IAsyncDisposable"/> instance or <see langword="null"/>.</param>
		/// <returns>The <see cref="IDisposable"/> instance or a new <see cref="CoreDisposableWrapper"/> instance.</returns>
		[return: NotNullIfNotNull("instance")]
		public static IDisposable? AsDisposable(this IAsyncDisposable? instance)
		{
			// An instance that already supports sync disposal is returned as is; any other is
			// wrapped so it can be used in a using block.
			return instance != null
				? instance is IDisposable disposable ? disposable : new CoreDisposableWrapper(instance)
				: null;
		}

		/// <summary>
		/// Returns a <see cref="ConfiguredAsyncDisposable"/> struct.
		/// </summary>
		/// <param name="inInstance">The <see cref="IAsyncDisposable"/> instance to wrap and configure.</param>
		/// <param name="continueOnCapturedContext">
		/// <see langword="true"/> to attempt to marshal the continuation back to the captured context; otherwise, <see langword="false"/>.
		/// </param>
		/// <param name="outInstance">The outgoing <see cref="IAsyncDisposable"/> instance.</param>
		/// <returns>The configured <see cref="ConfiguredAsyncDisposable"/>.</returns>
		public static ConfiguredAsyncDisposable ConfigureAwait<TInstance>(this TInstance inInstance, bool continueOnCapturedContext, out TInstance outInstance)
			where TInstance : IAsyncDisposable
		{
			// The instance is also handed back through the out parameter, so a caller can declare
			// it in an await using statement and still reach it by its own type.
			outInstance = inInstance;
			return TaskAsyncEnumerableExtensions.ConfigureAwait(outInstance, continueOnCapturedContext);
		}
	}
}
