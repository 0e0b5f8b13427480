/*
 * Declares the first step of a fluent chain that builds a value converter from TSourceValue. Each
 * operation fixes the next value type and returns the two-type selector, so further Cast, SafeCast
 * or Convert steps can be appended from there.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.ValueConverters;

namespace quatelor.Framework.Fluent;

public interface ICoreValueConverterChainOperationSelector<TSourceValue> {
   ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> Cast<TTargetValue>();

   /// <summary>
   /// The class constraint means SafeCast accepts only reference target types.
   /// </summary>
   ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> SafeCast<TTargetValue>() where TTargetValue : class;

   ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> Convert<TTargetValue>( Func<ICoreIOCFactory, ICoreValueConverter<TSourceValue, TTargetValue>> converterSelector );

   ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> Convert<TTargetValue>( ICoreValueConverter<TSourceValue, TTargetValue> converter );

   /// <summary>
   /// The TConverter overloads name a converter type instead of passing an instance, and this one
   /// also takes a configure callback typed for that converter.
   /// </summary>
   ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> Convert<TTargetValue, TConverter>( Action<TConverter> configure ) where TConverter : class, ICoreValueConverter<TSourceValue, TTargetValue>;

   ICoreValueConverterChainOperationSelector<TSourceValue, TTargetValue> Convert<TTargetValue, TConverter>() where TConverter : class, ICoreValueConverter<TSourceValue, TTargetValue>;
}
