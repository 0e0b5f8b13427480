using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Components
{

    /// <summary>
    /// Formats logging entries as text in columns of fixed width.
    /// </summary>
    public interface ICoreLoggingEntryFixedTextFormatter : ICoreLoggingEntryTextFormatter, ICoreLoggingTimeFormatterProperties
    {
    }

}
