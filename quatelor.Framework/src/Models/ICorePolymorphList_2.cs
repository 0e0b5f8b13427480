using System.Collections.Generic;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a list (i.e. mutable data structure) with constrained polymorphism which tracks an internal list of base class items in addition to the list of interface items and simultaneously updates both lists when the list is mutated.
	/// </para>
	/// </summary>
	/// <typeparam name="TItemClass">
	/// <para>
	/// This type parameter needs to be a class type which implements <typeparamref name="TItemInterface"/>.
	/// </para>
	/// </typeparam>
	/// <typeparam name="TItemInterface">
	/// <para>
	/// This type parameter needs to be an interface type which is implemented by <typeparamref name="TItemClass"/>.
	/// </para>
	/// </typeparam>
	public interface ICorePolymorphList<TItemClass, TItemInterface> : ICorePolymorphList
	{
		#region Properties

		/// <summary>
		/// The typed state that holds the list of class items.
		/// </summary>
		new ICorePolymorphListState<TItemClass> State
		{
			get;
		}

		/// <summary>
		/// Replacing the list swaps the backing class list.
		/// </summary>
		new List<TItemClass> ClassList
		{
			get;
			set;
		}

		/// <summary>
		/// The interface view, updated together with ClassList on every change.
		/// </summary>
		new ICoreArrayList<TItemInterface> InterfaceList
		{
			get;
		}

		#endregion
	}
}
