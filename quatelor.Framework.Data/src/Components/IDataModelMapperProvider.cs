/*
 * Declares Try-pattern lookup of model mappers by source and target type, plus Wrap methods that
 * expose an ICoreValueConverter as an IDataModelMapper, in untyped and generic forms.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Models;
using quatelor.Framework.ValueConverters;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Represents a provider of model mappers.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataModelMapperProvider
    {
        /// <summary>
        /// MaybeNullWhen(false) marks mapper as possibly null whenever the method returns false.
        /// </summary>
        bool TryGetMapper(Type typeOfSourceValue, Type typeOfTargetValue,
            [MaybeNullWhen(false)] out IDataModelMapper mapper);

        bool TryGetMapper<TSourceValue, TTargetValue>(
            [MaybeNullWhen(false)] out IDataModelMapper<TSourceValue, TTargetValue> mapper);

        IDataModelMapper Wrap(ICoreValueConverter converter);

        IDataModelMapper<TSourceValue, TTargetValue> Wrap<TSourceValue, TTargetValue>(
            ICoreValueConverter<TSourceValue, TTargetValue> converter);
    }
}
