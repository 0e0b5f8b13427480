using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using System;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a typed pool of disposable instances.
	/// </para>
	/// </summary>
	/// <typeparam name="TInstance">
	/// <para>
	/// The type of instances contained in the pool; instances that implement <see cref="IDisposable"/> or <see cref="IAsyncDisposable"/> are disposed.
	/// </para>
	/// </typeparam>
	public interface ICoreInstancePoolDisposable<TInstance> : ICoreInstancePoolDisposable, ICoreInstancePool, ICoreInstancePool<TInstance>
	{
		#region Methods

		/// <summary>
		/// Hides the inherited Recycle so that the disposable overload below is the one in force
		/// for this type.
		/// </summary>
		new bool Recycle(TInstance instance);

		/// <summary>
		/// autoDispose decides whether an instance the pool does not keep is disposed; the default
		/// is true. The bool reports whether the instance was taken back.
		/// </summary>
		bool Recycle(TInstance instance, NCObject p1 = null, bool autoDispose = true);

		#endregion
	}

	/// <summary>
	/// Untyped view of a pool whose instances are disposed when the pool does not keep them.
	/// </summary>
	public interface ICoreInstancePoolDisposable : ICoreInstancePool
	{
	}
}
