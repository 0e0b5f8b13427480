/*
 * Declares an object-to-object converter whose only setting is TargetType, a runtime Type.
 */
namespace quatelor.Framework.ValueConverters
{
    using System;

	public interface ICoreConvertConverter : ICoreValueConverter<object, object>
    {
        Type TargetType
        {
            get;
            set;
        }
    }
}
