namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a reference to an embedded binary resource.
	/// </para>
	/// </summary>
	public interface ICoreEmbeddedBinaryResourceReference : ICoreEmbeddedResourceReference
	{
	}
}
