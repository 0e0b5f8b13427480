/*
 * Continues the fluent converter chain once an intermediate type exists. Each step takes
 * converters from TIntermediateValue, keeps TSourceValue as the chain's input type and returns a
 * selector for the new target type. Inheriting ICoreValueConverterChainSuccessor lets any point of
 * the chain call Create to obtain a converter from TSourceValue to the current type.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.ValueConverters;

namespace quatelor.Framework.Fluent;

public interface ICoreValueConverterChainOperationSelector<TSourceValue, TIntermediateValue> : ICoreValueConverterChainSuccessor<TSourceValue, TIntermediateValue> {
   ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> Cast<TTargetValue>();

   ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> SafeCast<TTargetValue>() where TTargetValue : class;

   /// <summary>
   /// The converterSelector overload receives an ICoreIOCFactory, so a step can pick its converter
   /// from that factory instead of taking one directly.
   /// </summary>
   ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> Convert<TTargetValue>( Func<ICoreIOCFactory, ICoreValueConverter<TIntermediateValue, TTargetValue>> converterSelector );

   ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> Convert<TTargetValue>( ICoreValueConverter<TIntermediateValue, TTargetValue> converter );

   ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> Convert<TTargetValue, TConverter>( Action<TConverter> configure ) where TConverter : class, ICoreValueConverter<TIntermediateValue, TTargetValue>;

   ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> Convert<TTargetValue, TConverter>() where TConverter : class, ICoreValueConverter<TIntermediateValue, TTargetValue>;
}
