/*
 * Exposes a get-only Message, declared as a non-nullable string.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreLoggingEntryMessageProperty {
        string Message { get; }
    }
}
