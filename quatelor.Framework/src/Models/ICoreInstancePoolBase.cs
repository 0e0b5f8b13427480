using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a (partially typed) pool of instances.
	/// </para>
	/// </summary>
	/// <typeparam name="TInstance">
	/// <para>
	/// The type of instances contained in the pool (the only constraint is that the type of instances is a reference type).
	/// </para>
	/// </typeparam>
	public interface ICoreInstancePoolBase<out TInstance> : ICoreInstancePoolBase, ICoreClear, ICoreIsThreadSafeProperty
	{
		#region Methods

		/// <summary>
		/// Returns a pooled instance or a new one; give it back through Recycle.
		/// </summary>
		TInstance GetInstance();

		#endregion
	}

	/// <summary>
	/// Untyped view of a pool, for pools created from a Type.
	/// </summary>
	public interface ICoreInstancePoolBase : ICoreClear, ICoreIsThreadSafeProperty
	{
	}
}
