/*
 * Settable minimum and maximum thread counts, both ints.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreThreadPoolParameter {
        int ThreadCountMin { get; set; }
        int ThreadCountMax { get; set; }
    }
}
