namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a mutable tuple (i.e. data structure) which is designed to hold at least six items.
	/// </para>
	/// </summary>
	/// <typeparam name="TItem1">
	/// <para>
	/// The first item of the tuple. This parameter does NOT have to fulfill any constraints.
	/// </para>
	/// </typeparam>
	/// <typeparam name="TItem2">
	/// <para>
	/// The second item of the tuple. This parameter does NOT have to fulfill any constraints.
	/// </para>
	/// </typeparam>
	/// <typeparam name="TItem3">
	/// <para>
	/// The third item of the tuple. This parameter does NOT have to fulfill any constraints.
	/// </para>
	/// </typeparam>
	/// <typeparam name="TItem4">
	/// <para>
	/// The fourth item of the tuple. This parameter does NOT have to fulfill any constraints.
	/// </para>
	/// </typeparam>
	/// <typeparam name="TItem5">
	/// <para>
	/// The fifth item of the tuple. This parameter does NOT have to fulfill any constraints.
	/// </para>
	/// </typeparam>
	/// <typeparam name="TItem6">
	/// <para>
	/// The sixth item of the tuple. This parameter does NOT have to fulfill any constraints.
	/// </para>
	/// </typeparam>
	public interface ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6> : ICoreEditableTuple, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>
	{
		#region Properties

		/// <summary>
		/// Redeclared with "new" so the member gains a setter; the inherited ICoreTuple member
		/// stays visible through that interface and must return the same value.
		/// </summary>
		new TItem1 Item1
		{
			get;
			set;
		}

		new TItem2 Item2
		{
			get;
			set;
		}

		/// <summary>
		/// Each ItemN setter writes only its own slot; the other five items are left as they are.
		/// </summary>
		new TItem3 Item3
		{
			get;
			set;
		}

		new TItem4 Item4
		{
			get;
			set;
		}

		new TItem5 Item5
		{
			get;
			set;
		}

		new TItem6 Item6
		{
			get;
			set;
		}

		#endregion
	}
}
