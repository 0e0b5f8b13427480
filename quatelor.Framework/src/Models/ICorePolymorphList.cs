using System;
using System.Collections;
using System.Reflection;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a list (i.e. mutable data structure) with constrained polymorphism which tracks an internal list of base class items in addition to the list of interface items and simultaneously updates both lists when the list is mutated.
	/// </para>
	/// </summary>
	public interface ICorePolymorphList
	{
		#region Properties

		/// <summary>
		/// Cached type metadata, so reflection need not be repeated.
		/// </summary>
		Type TypeOfItemClass
		{
			get;
		}

		TypeInfo TypeInfoOfItemClass
		{
			get;
		}

		Type TypeOfItemInterface
		{
			get;
		}

		TypeInfo TypeInfoOfItemInterface
		{
			get;
		}

		ICorePolymorphListState State
		{
			get;
		}

		/// <summary>
		/// Untyped access to the class items; each item added must be of TypeOfItemClass.
		/// </summary>
		IList ClassList
		{
			get;
			set;
		}

		IList InterfaceList
		{
			get;
		}

		#endregion
	}

	/// <summary>
	/// <para>
	/// Represents the basic functionality of a state of a list (i.e. mutable data structure) with constrained polymorphism which tracks an internal list of base class items.
	/// </para>
	/// </summary>
	public interface ICorePolymorphListState
	{
		#region Properties

		/// <summary>
		/// The state's class list, kept in step with the owning list.
		/// </summary>
		IList ClassList
		{
			get;
			set;
		}

		#endregion
	}

	/// <summary>
	/// <para>
	/// Represents the basic functionality of a state of a list (i.e. mutable data structure) with constrained polymorphism which tracks an internal list of base class items.
	/// </para>
	/// </summary>
	/// <typeparam name="TItemClass">
	/// <para>
	/// This type parameter needs to be a class type which implements <typeparamref name="TItemInterface"/>.
	/// </para>
	/// </typeparam>
	public interface ICorePolymorphListState<TItemClass> : ICorePolymorphListState
	{
		#region Properties

		/// <summary>
		/// Typed form of the untyped ClassList, hiding it.
		/// </summary>
		new System.Collections.Generic.List<TItemClass> ClassList
		{
			get;
			set;
		}

		#endregion
	}
}
