namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a method (i.e. condition) which defines a set of evaluation criteria and determines whether the specified parameter meets those criteria (i.e. match).
	/// </para>
	/// </summary>
	public interface ICorePredicate
	{
		#region Methods

		/// <summary>
		/// Untyped test on any object.
		/// </summary>
		bool IsMatch(object value);

		#endregion
	}

	/// <summary>
	/// <para>
	/// Represents the strongly-typed basic functionality of a method (i.e. condition) which defines a set of evaluation criteria and determines whether the specified parameter meets those criteria (i.e. match).
	/// </para>
	/// </summary>
	/// <typeparam name="TValue">
	/// <para>
	/// The type of the parameter which the predicate evaluates.
	/// </para>
	/// </typeparam>
	public interface ICorePredicate<in TValue>
	{
		#region Methods

		/// <summary>
		/// Contravariant, so a predicate on a base type also serves a derived one.
		/// </summary>
		bool IsMatch(TValue value);

		#endregion
	}
}
