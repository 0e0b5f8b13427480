/*
 * CreateChain<TSourceValue>() starts a typed operation chain. The other two overloads take
 * existing converters, as params or as a sequence, and return a single ICoreValueConverter.
 */
using System.Collections.Generic;
using quatelor.Framework.ValueConverters;

namespace quatelor.Framework.Fluent;

public interface ICoreValueConverterChainInitiator
{
    ICoreValueConverterChainOperationSelector<TSourceValue> CreateChain<TSourceValue>();
    ICoreValueConverter CreateChain(params ICoreValueConverter[] converters);
    ICoreValueConverter CreateChain(IEnumerable<ICoreValueConverter> converters);
}
