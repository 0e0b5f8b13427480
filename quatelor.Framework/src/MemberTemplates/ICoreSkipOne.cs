/*
 * Declares skipping a single element, with the outcome reported as a bool.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreSkipOne {
        bool Skip();
    }
}
