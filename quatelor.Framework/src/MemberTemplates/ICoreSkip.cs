/*
 * Skip takes a count and returns an int.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreSkip {
        int Skip(int count);
    }
}
