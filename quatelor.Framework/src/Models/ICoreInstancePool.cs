using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a typed pool of instances.
	/// </para>
	/// </summary>
	/// <typeparam name="TInstance">
	/// <para>
	/// The type of instances contained in the pool (the only constraint is that the type of instances is a reference type).
	/// </para>
	/// </typeparam>
	public interface ICoreInstancePool<TInstance> : ICoreInstancePool, ICoreInstancePoolBase<TInstance>
	{
		#region Methods

		/// <summary>
		/// Returns the instance to the pool; false means it was not kept.
		/// </summary>
		bool Recycle(TInstance instance);

		#endregion
	}

	/// <summary>
	/// Untyped view of a pool of instances.
	/// </summary>
	public interface ICoreInstancePool : ICoreInstancePoolBase
	{
	}
}
