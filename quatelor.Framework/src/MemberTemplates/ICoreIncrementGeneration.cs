/*
 * IncrementGeneration returns an int; its generic variant also takes a bubbleUpAge argument of
 * type TAge.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIncrementGeneration {
        int IncrementGeneration();
    }

    public interface ICoreIncrementGeneration<in TAge> : ICoreIncrementGeneration {
        int IncrementGeneration(TAge bubbleUpAge);
    }
}
