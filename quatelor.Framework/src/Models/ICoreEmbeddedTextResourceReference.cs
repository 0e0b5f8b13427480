namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a reference to an embedded text resource.
	/// </para>
	/// </summary>
	public interface ICoreEmbeddedTextResourceReference : ICoreEmbeddedResourceReference
	{
		#region Methods

		/// <summary>
		/// Reads the whole resource as text in one call.
		/// </summary>
		string GetAsString();

		/// <summary>
		/// The caller owns the returned reader and should dispose it.
		/// </summary>
		System.IO.TextReader GetAsTextReader();

		#endregion
	}
}
