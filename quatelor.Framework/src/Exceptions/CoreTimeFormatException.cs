using System;
using System.Globalization;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{	public class CoreTimeFormatException : FormatException
	{
		private static string FormatMessage(string text)
		{
			// The text that failed to parse goes into the message unchanged and is kept in Text; the
			// format, which is not known here, leaves an empty slot.
			return String.Format(CultureInfo.CurrentCulture, CoreErrorMessages.FailedToParseTextAsTime_Format, text, null);
		}

		public string Text { get; }

		public CoreTimeFormatException(string text)
		:	base(FormatMessage(text))
		{	Text = text;
		}

		public CoreTimeFormatException(string text, Exception innerException)
		:	base(FormatMessage(text), innerException)
		{	Text = text;
		}
	}
} // ns
