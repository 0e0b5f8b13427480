using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

/// <summary>Represents an embedded resource.</summary>
/// <remarks>
/// Copy and adjust the constructor to have another embedded resources.
/// To create instances of derived classes use the source assembly to create embedded resources of other assemblies!
/// </remarks>
public abstract class CoreEmbeddedResourceReference : ICoreEmbeddedResourceReference
{
	#region constant values
	/// <summary>
	/// One or more slashes or backslashes in a row count as one separator.
	/// </summary>
	private const string ResourcePathToNameFilterRegExPattern = @"[\\\/]+";
	#endregion
	/// <summary>Represents the filter expression taking out the translation not needed characters of the resource path to process the resource name.</summary>
	private static readonly Regex ResourcePathToNameFilterRegEx = new(ResourcePathToNameFilterRegExPattern, RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.Singleline);
	/// <summary>Represents the cache of manifest resource name of several assemblies.</summary>
	private static readonly ConcurrentDictionary<Assembly, HashSet<string>> _manifestResourceNameCache = new();
	/// <summary>
	/// Each assembly's name set is built once and then shared across all references to it.
	/// </summary>
	static HashSet<string> GetManifestResourceNameCache(Assembly sourceAssembly) => _manifestResourceNameCache.GetOrAdd(sourceAssembly, CreateManifestResourceNameCache);
	static HashSet<string> CreateManifestResourceNameCache(Assembly sourceAssembly)
	{
		// The comparison is ordinal and case-sensitive, so the resource name must match the
		// manifest name exactly.
		var result = new HashSet<string>(StringComparer.Ordinal);

		var names = sourceAssembly.GetManifestResourceNames();
		for (int p = 0, e = names.Length; p < e; p++) result.Add(names[p]);

		return result;
	}
	/// <summary>
	/// "Images/Icons\\a.png" becomes "Images.Icons.a.png"; no namespace prefix is added, so the
	/// path must already include it.
	/// </summary>
	static string TranslateResourcePath(string resourcePath) => ResourcePathToNameFilterRegEx.Replace(resourcePath, ".");
	/// <summary>Gets sourceAssembly.</summary>
	public Assembly SourceAssembly { get; }
	/// <summary>Gets the resourcePath.</summary>
	public string ResourcePath { get; }
	/// <summary>Gets resourceName.</summary>
	protected string ResourceName { get; }
	/// <summary>Initializes a new instance of the <see cref="CoreEmbeddedResourceReference"/> class by using a resource path and a given <see cref="Assembly"/>.</summary>
	/// <param name="resourcePath">The resource path looks for the embedded resource.</param>
	/// <param name="sourceAssembly">The source assembly looks for the embedded resource.</param>
	/// <param name="resourceName">An optional explicit resource name to use instead of a by resource path automatically generated one.</param>
	protected CoreEmbeddedResourceReference(string resourcePath, Assembly sourceAssembly, string? resourceName = null)
	{
		if (resourcePath is null) throw new ArgumentNullException(nameof(resourcePath));
		if (sourceAssembly is null) throw new ArgumentNullException(nameof(sourceAssembly));

		ResourcePath = resourcePath;
		SourceAssembly = sourceAssembly;
		// An explicit name is used as given and bypasses the path translation.
		ResourceName = resourceName ?? TranslateResourcePath(ResourcePath);
	}
	/// <summary>Determine whether the resource path points to a valid embedded file and thus also gets the embedded resource.</summary>
	/// <returns><c>true</c> if the given resource path points to an embedded file within the given assembly; <c>false</c> if this is not the case.</returns>
	public virtual bool Exists() => GetManifestResourceNameCache(SourceAssembly).Contains(ResourceName);
	/// <summary>Gets the embedded resource as byte array.</summary>
	/// <returns>The embedded resource's content in a byte array.</returns>
	public virtual byte[] GetAsByteArray()
	{
		using Stream sr = GetAsStream();

		// Reading a length above int.MaxValue into an int overflows, so this only suits resources
		// below 2 GB.
		var l = (int)sr.Length;
		byte[] result = new byte[l];

		// A single Read may return fewer bytes than asked for; a short read throws rather than
		// returning a partly filled array.
		if (sr.Read(result, 0, l) != l) throw new CoreInvalidOperationException(this, nameof(GetAsByteArray));

		return result;
	}
	/// <summary>Gets the embedded resource as stream.</summary>
	/// <returns>The embedded resource stream <see cref="Stream"/>.</returns>
	public virtual Stream GetAsStream() => SourceAssembly.GetManifestResourceStream(ResourceName) ?? throw new CoreMissingEmbeddedResourceException(ResourcePath, SourceAssembly);
}
