namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a mutable tuple (i.e. data structure) which is designed to hold at least nine items.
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
	/// <typeparam name="TItem7">
	/// <para>
	/// The seventh item of the tuple. This parameter does NOT have to fulfill any constraints.
	/// </para>
	/// </typeparam>
	/// <typeparam name="TItem8">
	/// <para>
	/// The eighth item of the tuple. This parameter does NOT have to fulfill any constraints.
	/// </para>
	/// </typeparam>
	/// <typeparam name="TItem9">
	/// <para>
	/// The ninth item of the tuple. This parameter does NOT have to fulfill any constraints.
	/// </para>
	/// </typeparam>
	public interface ICoreEditableTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9> : ICoreEditableTuple, ICoreTuple<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9>
	{
		#region Properties

		/// <summary>
		/// Redeclared with a setter; the ICoreTuple getter of the same name must return what was
		/// last set here.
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

		new TItem7 Item7
		{
			get;
			set;
		}

		new TItem8 Item8
		{
			get;
			set;
		}

		/// <summary>
		/// Ninth and last slot; the pattern is the same as at every smaller arity.
		/// </summary>
		new TItem9 Item9
		{
			get;
			set;
		}

		#endregion
	}
}
