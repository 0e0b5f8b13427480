namespace quatelor.Framework.Components
{

    /// <summary>
    /// ICoreLoggingSessionIdProvider
    /// </summary>
    public interface ICoreLoggingSessionIdProvider
    {

        /// <summary>
        /// GenerateSessionId
        /// </summary>
        string GenerateSessionId();

    }

}
