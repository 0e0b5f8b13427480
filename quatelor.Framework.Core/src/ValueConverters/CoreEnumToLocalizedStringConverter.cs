using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using quatelor.Framework.Attributes;
using quatelor.Framework.Enums;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Looks an enum value up in a resource: ResourceReference (a ResourceManager or a resource
    /// class) or else the enum's CoreEnumLocalizationResource. The name is the prefix, the enum's
    /// resource name and separator unless turned off, the value name and the suffix, e.g.
    /// "LoggingLevel_Debug".
    /// </summary>
    public sealed class CoreEnumToLocalizedStringConverter : CoreValueConverter<object, string>, ICoreEnumToLocalizedStringConverter
    {
        public object ResourceReference { get; set; }

        public CultureInfo FixedCulture { get; set; }

        public string FallbackValue { get; set; }

        public eCoreTriState IncludeTypeInResourceName { get; set; }

        public string TypeValueSeparator { get; set; } = "_";

        public string ResourceNamePrefix { get; set; }

        public string ResourceNameSuffix { get; set; }

        public string MissingResourcePrefix { get; set; }

        public string MissingResourceSuffix { get; set; }

        /// <summary>
        /// A value that is no enum gives FallbackValue; a name the resource lacks gives the value
        /// name between the missing-resource prefix and suffix.
        /// </summary>
        public override string Convert(object value, CultureInfo culture = null, object parameter = null)
        {
            if (value is not Enum enumValue)
                return FallbackValue;

            var type = enumValue.GetType();
            var resourceAttribute = type.GetCustomAttribute<CoreEnumLocalizationResourceAttribute>();
            var includeType = IncludeTypeInResourceName != eCoreTriState.UseDefault
                ? IncludeTypeInResourceName
                : resourceAttribute?.IncludeTypeInResourceName ?? eCoreTriState.UseDefault;
            var typeName = type.GetCustomAttribute<CoreEnumLocalizationResourceNameAttribute>()?.ResourceName ?? type.Name;
            var valueName = enumValue.ToString();
            var resourceName = ResourceNamePrefix
                + (includeType != eCoreTriState.False ? typeName + TypeValueSeparator : null)
                + valueName
                + ResourceNameSuffix;

            var text = GetResourceManager(ResourceReference ?? resourceAttribute?.LocalizationResource)
                ?.GetString(resourceName, FixedCulture ?? culture ?? CurrentCulture());
            return text ?? MissingResourcePrefix + valueName + MissingResourceSuffix;
        }

        private static ResourceManager GetResourceManager(object resourceReference) => resourceReference switch
        {
            ResourceManager resourceManager => resourceManager,
            Type type => type.GetProperty(nameof(ResourceManager), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(null) as ResourceManager
                ?? new ResourceManager(type),
            _ => null,
        };
    }
}
