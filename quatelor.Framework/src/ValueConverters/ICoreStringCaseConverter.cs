/*
 * Declares a string-to-string value converter with a settable eCoreStringCase Case.
 */
using quatelor.Framework.Enums;

namespace quatelor.Framework.ValueConverters
{
	public interface ICoreStringCaseConverter : ICoreValueConverter<string, string>
	{
		eCoreStringCase Case { get; set; }
	}
}
