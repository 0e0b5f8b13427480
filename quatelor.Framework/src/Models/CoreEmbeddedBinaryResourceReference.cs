using System.Reflection;


namespace quatelor.Framework.Models;

/// <summary>Represents an embedded binary resource.</summary>
/// <remarks>
/// Copy and adjust the constructor to have another embedded resources.
/// To create instances of derived classes use the source assembly to create embedded resources of other assemblies!
/// </remarks>
public sealed class CoreEmbeddedBinaryResourceReference : CoreEmbeddedResourceReference, ICoreEmbeddedBinaryResourceReference
{
	/// <summary>Initializes a new instance of the <see cref="CoreEmbeddedBinaryResourceReference"/> class by using a resource path and a given <see cref="Assembly"/>.</summary>
	/// <param name="resourcePath">The resource path looks for the embedded resource.</param>
	/// <param name="sourceAssembly">The source assembly looks for the embedded resource.</param>
	public CoreEmbeddedBinaryResourceReference(string resourcePath, Assembly? sourceAssembly = null) : base(resourcePath, sourceAssembly ?? Assembly.GetCallingAssembly()) { }
}
