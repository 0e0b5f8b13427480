/*
 * Ends a converter chain, where Create yields a converter from the source type to the target type.
 */
using quatelor.Framework.ValueConverters;

namespace quatelor.Framework.Fluent;

public interface ICoreValueConverterChainSuccessor<TSourceValue, TTargetValue> {
   ICoreValueConverter<TSourceValue, TTargetValue> Create();
}
