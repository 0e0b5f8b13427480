/*
 * Exposes the logging session identifier as a get-only string.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreLoggingSessionIdProperty {
        string SessionId { get; }
    }
}
