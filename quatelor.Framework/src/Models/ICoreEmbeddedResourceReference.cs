namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a reference to an embedded resource.
	/// </para>
	/// </summary>
	public interface ICoreEmbeddedResourceReference
	{
		#region Properties

		/// <summary>
		/// The assembly whose manifest resources are searched for ResourcePath.
		/// </summary>
		System.Reflection.Assembly SourceAssembly
		{
			get;
		}

		/// <summary>
		/// The manifest resource name used for the lookup inside SourceAssembly.
		/// </summary>
		string ResourcePath
		{
			get;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Lets callers test for the resource before calling the getters below.
		/// </summary>
		bool Exists();

		byte[] GetAsByteArray();

		/// <summary>
		/// Returns a stream that the caller owns and should dispose.
		/// </summary>
		System.IO.Stream GetAsStream();

		#endregion
	}
}
