using quatelor.Framework.ValueConverters;

namespace quatelor.Framework.Models;

/// <summary>
/// A value converter that maps one data model onto another.
/// </summary>
[CLSCompliant(true)]
public interface IDataModelMapper : ICoreValueConverter
{
}

/// <summary>
/// A value converter that maps a <typeparamref name="TSourceValue"/> model onto a <typeparamref name="TTargetValue"/> model.
/// </summary>
[CLSCompliant(true)]
public interface IDataModelMapper<TSourceValue, TTargetValue> : IDataModelMapper, ICoreValueConverter<TSourceValue, TTargetValue>
{
}
