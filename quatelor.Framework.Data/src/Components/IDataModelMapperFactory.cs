/*
 * Declares a factory for model mappers that reports success through a bool and hands out the
 * mapper through an out parameter, in a runtime Type form and a generic form.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Represents a factory that creates model mappers.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataModelMapperFactory
    {
        bool TryCreateMapper(Type typeOfSourceValue, Type typeOfTargetValue,
            [MaybeNullWhen(false)] out IDataModelMapper mapper);

        bool TryCreateMapper<TSourceValue, TTargetValue>(
            [MaybeNullWhen(false)] out IDataModelMapper<TSourceValue, TTargetValue> mapper);
    }
}
