/*
 * Looks up hash processors by algorithm name, lists the available names and supplies a default
 * processor. When TryGetHashProcessor returns false, its out value may be null.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Components;

public interface ICoreHashProcessorProvider
{
	IReadOnlyList<string> HashAlgorithms { get; }
	ICoreHashProcessor DefaultHashProcessor { get; }

	bool IsValid(string hashAlgorithm);

	ICoreHashProcessor GetHashProcessor(string hashAlgorithm);

	bool TryGetHashProcessor(string hashAlgorithm, [MaybeNullWhen(false)] out ICoreHashProcessor hashProcessor);
}
