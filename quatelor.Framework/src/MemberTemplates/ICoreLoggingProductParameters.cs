/*
 * Get-only product settings: a numeric code, a name and an enabled flag.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreLoggingProductParameters {
        int ProductCode { get; }
        string ProductName { get; }
        bool IsEnabled { get; }
    }
}
