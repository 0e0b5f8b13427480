using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Components
{

    /// <summary>
    /// Formats logging entries as text whose fields take only the width they need.
    /// </summary>
    public interface ICoreLoggingEntryFloatingTextFormatter : ICoreLoggingEntryTextFormatter, ICoreLoggingTimeFormatterProperties
    {
    }

}
