/*
 * Looks up length-prefix processors by representation, through an indexer, a Try lookup or a
 * validity check, and lists the known representations and processors.
 */
namespace quatelor.Framework.Components;

using quatelor.Framework.Models;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

public interface ICoreSerializerLengthPrefixProcessorProvider
{
    /// <summary>
    /// IndexerName makes the indexer's compiled property name Processor instead of Item.
    /// </summary>
    [IndexerName("Processor")]
    ICoreSerializerLengthPrefixProcessor this[CoreSerializerRepresentation representation] { get; }

    IReadOnlyList<CoreSerializerRepresentation> Representations { get; }
    IReadOnlyList<ICoreSerializerLengthPrefixProcessor> Processors { get; }

    bool IsValid(CoreSerializerRepresentation representation);
    bool TryGetProcessor(CoreSerializerRepresentation representation, [MaybeNullWhen(false)] out ICoreSerializerLengthPrefixProcessor processor);
}
