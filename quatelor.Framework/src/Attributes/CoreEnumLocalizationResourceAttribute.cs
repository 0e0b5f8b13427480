/*
 * Marks an enum with the type that holds its localization resources, rejecting a null type. It
 * also has a tri-state IncludeTypeInResourceName setting that starts at UseDefault unless the
 * attribute usage sets it.
 */
using System;
using quatelor.Framework.Enums;


namespace quatelor.Framework.Attributes
{
    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class CoreEnumLocalizationResourceAttribute : Attribute
    {
        public Type LocalizationResource { get; }


        public eCoreTriState IncludeTypeInResourceName { get; set; }


        public CoreEnumLocalizationResourceAttribute(Type localizationResource)
        {

            if (localizationResource is null)
            {
                throw new ArgumentNullException(nameof(localizationResource));
            }

            this.LocalizationResource = localizationResource;

            IncludeTypeInResourceName = eCoreTriState.UseDefault;
        }
    }
}
