/*
 * Declares an object-to-string converter. Its settings are a resource source typed only as object,
 * a fixed CultureInfo, a fallback string, and separator, prefix and suffix strings for resource
 * names and missing resources.
 */
namespace quatelor.Framework.ValueConverters
{
    using System.Globalization;
    using quatelor.Framework.Enums;

	public interface ICoreEnumToLocalizedStringConverter : ICoreValueConverter<object, string>
    {
        object ResourceReference
        {
            get;
            set;
        }

        CultureInfo FixedCulture
        {
            get;
            set;
        }

        string FallbackValue
        {
            get;
            set;
        }

        /// <summary>
        /// This is an eCoreTriState rather than a bool; every other setting here is an object, a
        /// CultureInfo or a string.
        /// </summary>
        eCoreTriState IncludeTypeInResourceName
        {
            get;
            set;
        }

        string TypeValueSeparator
        {
            get;
            set;
        }

        string ResourceNamePrefix
        {
            get;
            set;
        }

        string ResourceNameSuffix
        {
            get;
            set;
        }

        string MissingResourcePrefix
        {
            get;
            set;
        }

        string MissingResourceSuffix
        {
            get;
            set;
        }
    }
}
