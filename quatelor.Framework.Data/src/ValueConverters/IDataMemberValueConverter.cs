namespace quatelor.Framework.ValueConverters;

/// <summary>
/// Converts a mapped member value to and from the value a database field holds.
/// </summary>
[CLSCompliant(true)]
public interface IDataMemberValueConverter
{
}

/// <summary>
/// Converts a mapped member value of type <typeparamref name="TMemberValue"/> to and from the value a database field holds.
/// </summary>
[CLSCompliant(true)]
public interface IDataMemberValueConverter<TMemberValue> : IDataMemberValueConverter
{
}
