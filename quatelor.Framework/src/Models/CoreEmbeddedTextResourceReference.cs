using System.IO;
using System.Reflection;
using System.Text;


namespace quatelor.Framework.Models;

/// <summary>Represents an embedded resource.</summary>
/// <remarks>
/// Copy and adjust the constructor to have another embedded resources.
/// To create instances of derived classes use the source assembly to create embedded resources of other assemblies!
/// </remarks>
public class CoreEmbeddedTextResourceReference : CoreEmbeddedResourceReference, ICoreEmbeddedTextResourceReference
{
	/// <summary>Gets encoding.</summary>
	protected Encoding Encoding { get; }
	/// <summary>Gets detectEncodingFromByteOrderMarks.</summary>
	protected bool DetectEncodingFromByteOrderMarks { get; }
	/// <summary>Initializes a new instance of the <see cref="CoreEmbeddedTextResourceReference"/> class by using a resource path and a given <see cref="Assembly"/>.</summary>
	/// <param name="resourcePath">The resource path looks for the embedded resource.</param>
	/// <param name="sourceAssembly">The source assembly looks for the embedded resource.</param>
	/// <param name="_">(obsolete) Kept for compatibility reasons.</param>
	/// <param name="encoding">The used text encoding; <c>null</c> to use <see cref="Encoding.UTF8"/>.</param>
	/// <param name="detectEncodingFromByteOrderMarks">The value defining whether to use encoding detection or not.</param>
	#pragma warning disable IDE1006 // suppress breaking change
	public CoreEmbeddedTextResourceReference(string resourcePath, Assembly? sourceAssembly = null, NCObject? _ = null, Encoding? encoding = null, bool detectEncodingFromByteOrderMarks = default) : base(resourcePath, sourceAssembly ?? Assembly.GetCallingAssembly())
	{
		// Without BOM detection the stream is decoded with this encoding even if it starts with a
		// mark for another one.
		Encoding = encoding ?? Encoding.UTF8;
		DetectEncodingFromByteOrderMarks = detectEncodingFromByteOrderMarks;
	}
	#pragma warning restore IDE1006
	/// <summary>Gets the embedded resource as string.</summary>
	/// <returns>The embedded resource's content as string.</returns>
	public virtual string GetAsString()
	{
		using TextReader sr = GetAsTextReader();

		// Disposing the reader also disposes the resource stream it wraps.
		return sr.ReadToEnd();
	}
	/// <summary>Gets the embedded resource as text reader.</summary>
	/// <returns>The embedded resource stream <see cref="TextReader"/>.</returns>
	public virtual TextReader GetAsTextReader() => new StreamReader(GetAsStream(), this.Encoding, this.DetectEncodingFromByteOrderMarks);
}
