/*
 * Declares a string-to-string converter with a settable string Replacement.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreFilterNonPrintableCharsConverter : ICoreValueConverter<string, string>
    {
        string Replacement
        {
            get;
            set;
        }
    }
}
