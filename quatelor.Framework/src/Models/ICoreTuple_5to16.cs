namespace quatelor.Framework.Models
{
	/// <summary>
	/// 5-item arity; items are covariant and get-only, like the smaller arities.
	/// </summary>
	public interface ICoreTuple<out TItem1, out TItem2, out TItem3, out TItem4, out TItem5> : ICoreTuple
	{
		TItem1 Item1 { get; }
		TItem2 Item2 { get; }
		TItem3 Item3 { get; }
		TItem4 Item4 { get; }
		TItem5 Item5 { get; }
	}

	/// <summary>
	/// 6-item arity; items are covariant and get-only, like the smaller arities.
	/// </summary>
	public interface ICoreTuple<out TItem1, out TItem2, out TItem3, out TItem4, out TItem5, out TItem6> : ICoreTuple
	{
		TItem1 Item1 { get; }
		TItem2 Item2 { get; }
		TItem3 Item3 { get; }
		TItem4 Item4 { get; }
		TItem5 Item5 { get; }
		TItem6 Item6 { get; }
	}

	/// <summary>
	/// 7-item arity; items are covariant and get-only, like the smaller arities.
	/// </summary>
	public interface ICoreTuple<out TItem1, out TItem2, out TItem3, out TItem4, out TItem5, out TItem6, out TItem7> : ICoreTuple
	{
		TItem1 Item1 { get; }
		TItem2 Item2 { get; }
		TItem3 Item3 { get; }
		TItem4 Item4 { get; }
		TItem5 Item5 { get; }
		TItem6 Item6 { get; }
		TItem7 Item7 { get; }
	}

	/// <summary>
	/// 8-item arity; items are covariant and get-only, like the smaller arities.
	/// </summary>
	public interface ICoreTuple<out TItem1, out TItem2, out TItem3, out TItem4, out TItem5, out TItem6, out TItem7, out TItem8> : ICoreTuple
	{
		TItem1 Item1 { get; }
		TItem2 Item2 { get; }
		TItem3 Item3 { get; }
		TItem4 Item4 { get; }
		TItem5 Item5 { get; }
		TItem6 Item6 { get; }
		TItem7 Item7 { get; }
		TItem8 Item8 { get; }
	}

	/// <summary>
	/// 9-item arity; items are covariant and get-only, like the smaller arities.
	/// </summary>
	public interface ICoreTuple<out TItem1, out TItem2, out TItem3, out TItem4, out TItem5, out TItem6, out TItem7, out TItem8, out TItem9> : ICoreTuple
	{
		TItem1 Item1 { get; }
		TItem2 Item2 { get; }
		TItem3 Item3 { get; }
		TItem4 Item4 { get; }
		TItem5 Item5 { get; }
		TItem6 Item6 { get; }
		TItem7 Item7 { get; }
		TItem8 Item8 { get; }
		TItem9 Item9 { get; }
	}

	/// <summary>
	/// 10-item arity; items are covariant and get-only, like the smaller arities.
	/// </summary>
	public interface ICoreTuple<out TItem1, out TItem2, out TItem3, out TItem4, out TItem5, out TItem6, out TItem7, out TItem8, out TItem9, out TItem10> : ICoreTuple
	{
		TItem1 Item1 { get; }
		TItem2 Item2 { get; }
		TItem3 Item3 { get; }
		TItem4 Item4 { get; }
		TItem5 Item5 { get; }
		TItem6 Item6 { get; }
		TItem7 Item7 { get; }
		TItem8 Item8 { get; }
		TItem9 Item9 { get; }
		TItem10 Item10 { get; }
	}

	/// <summary>
	/// 11-item arity; items are covariant and get-only, like the smaller arities.
	/// </summary>
	public interface ICoreTuple<out TItem1, out TItem2, out TItem3, out TItem4, out TItem5, out TItem6, out TItem7, out TItem8, out TItem9, out TItem10, out TItem11> : ICoreTuple
	{
		TItem1 Item1 { get; }
		TItem2 Item2 { get; }
		TItem3 Item3 { get; }
		TItem4 Item4 { get; }
		TItem5 Item5 { get; }
		TItem6 Item6 { get; }
		TItem7 Item7 { get; }
		TItem8 Item8 { get; }
		TItem9 Item9 { get; }
		TItem10 Item10 { get; }
		TItem11 Item11 { get; }
	}

	/// <summary>
	/// 12-item arity; items are covariant and get-only, like the smaller arities.
	/// </summary>
	public interface ICoreTuple<out TItem1, out TItem2, out TItem3, out TItem4, out TItem5, out TItem6, out TItem7, out TItem8, out TItem9, out TItem10, out TItem11, out TItem12> : ICoreTuple
	{
		TItem1 Item1 { get; }
		TItem2 Item2 { get; }
		TItem3 Item3 { get; }
		TItem4 Item4 { get; }
		TItem5 Item5 { get; }
		TItem6 Item6 { get; }
		TItem7 Item7 { get; }
		TItem8 Item8 { get; }
		TItem9 Item9 { get; }
		TItem10 Item10 { get; }
		TItem11 Item11 { get; }
		TItem12 Item12 { get; }
	}

	/// <summary>
	/// 13-item arity; items are covariant and get-only, like the smaller arities.
	/// </summary>
	public interface ICoreTuple<out TItem1, out TItem2, out TItem3, out TItem4, out TItem5, out TItem6, out TItem7, out TItem8, out TItem9, out TItem10, out TItem11, out TItem12, out TItem13> : ICoreTuple
	{
		TItem1 Item1 { get; }
		TItem2 Item2 { get; }
		TItem3 Item3 { get; }
		TItem4 Item4 { get; }
		TItem5 Item5 { get; }
		TItem6 Item6 { get; }
		TItem7 Item7 { get; }
		TItem8 Item8 { get; }
		TItem9 Item9 { get; }
		TItem10 Item10 { get; }
		TItem11 Item11 { get; }
		TItem12 Item12 { get; }
		TItem13 Item13 { get; }
	}

	/// <summary>
	/// 14-item arity; items are covariant and get-only, like the smaller arities.
	/// </summary>
	public interface ICoreTuple<out TItem1, out TItem2, out TItem3, out TItem4, out TItem5, out TItem6, out TItem7, out TItem8, out TItem9, out TItem10, out TItem11, out TItem12, out TItem13, out TItem14> : ICoreTuple
	{
		TItem1 Item1 { get; }
		TItem2 Item2 { get; }
		TItem3 Item3 { get; }
		TItem4 Item4 { get; }
		TItem5 Item5 { get; }
		TItem6 Item6 { get; }
		TItem7 Item7 { get; }
		TItem8 Item8 { get; }
		TItem9 Item9 { get; }
		TItem10 Item10 { get; }
		TItem11 Item11 { get; }
		TItem12 Item12 { get; }
		TItem13 Item13 { get; }
		TItem14 Item14 { get; }
	}

	/// <summary>
	/// 15-item arity; items are covariant and get-only, like the smaller arities.
	/// </summary>
	public interface ICoreTuple<out TItem1, out TItem2, out TItem3, out TItem4, out TItem5, out TItem6, out TItem7, out TItem8, out TItem9, out TItem10, out TItem11, out TItem12, out TItem13, out TItem14, out TItem15> : ICoreTuple
	{
		TItem1 Item1 { get; }
		TItem2 Item2 { get; }
		TItem3 Item3 { get; }
		TItem4 Item4 { get; }
		TItem5 Item5 { get; }
		TItem6 Item6 { get; }
		TItem7 Item7 { get; }
		TItem8 Item8 { get; }
		TItem9 Item9 { get; }
		TItem10 Item10 { get; }
		TItem11 Item11 { get; }
		TItem12 Item12 { get; }
		TItem13 Item13 { get; }
		TItem14 Item14 { get; }
		TItem15 Item15 { get; }
	}

	/// <summary>
	/// 16-item arity; items are covariant and get-only, like the smaller arities.
	/// </summary>
	public interface ICoreTuple<out TItem1, out TItem2, out TItem3, out TItem4, out TItem5, out TItem6, out TItem7, out TItem8, out TItem9, out TItem10, out TItem11, out TItem12, out TItem13, out TItem14, out TItem15, out TItem16> : ICoreTuple
	{
		TItem1 Item1 { get; }
		TItem2 Item2 { get; }
		TItem3 Item3 { get; }
		TItem4 Item4 { get; }
		TItem5 Item5 { get; }
		TItem6 Item6 { get; }
		TItem7 Item7 { get; }
		TItem8 Item8 { get; }
		TItem9 Item9 { get; }
		TItem10 Item10 { get; }
		TItem11 Item11 { get; }
		TItem12 Item12 { get; }
		TItem13 Item13 { get; }
		TItem14 Item14 { get; }
		TItem15 Item15 { get; }
		TItem16 Item16 { get; }
	}
}
