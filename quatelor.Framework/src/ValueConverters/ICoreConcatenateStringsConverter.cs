/*
 * Declares a multi-value converter from string inputs to one string, with settable Separator,
 * Prefix and Suffix strings.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreConcatenateStringsConverter : ICoreMultiValueConverter<string, string>
    {
        string Separator
        {
            get;
            set;
        }

        string Prefix
        {
            get;
            set;
        }

        string Suffix
        {
            get;
            set;
        }
    }
}
