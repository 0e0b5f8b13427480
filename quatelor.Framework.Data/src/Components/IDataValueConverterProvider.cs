/*
 * Declares lookup of a member value converter from the member value type, an SQL type, a
 * serializer format string and an Encoding, in untyped and generic forms.
 */
using System;
using System.Text;
using quatelor.Framework.ValueConverters;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Represents a provider of member value converters.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataValueConverterProvider
    {
        IDataMemberValueConverter GetValueConverter(Type typeOfMemberValue, Type sqlType, string serializerFormat,
            Encoding encoding);

        IDataMemberValueConverter<TMemberValue> GetValueConverter<TMemberValue>(Type sqlType, string serializerFormat,
            Encoding encoding);
    }
}
