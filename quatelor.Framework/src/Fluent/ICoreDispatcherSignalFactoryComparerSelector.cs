/*
 * Declares the comparer step of a fluent signal factory as one generic overload per parameter
 * count, from none up to sixteen. Every overload has an empty body. Each inherits a
 * comparer-selector base closed over the overload itself and its parameter types, plus a successor
 * interface closed over the signal type alone. All type parameters are covariant, which compiles
 * only while both bases use them in output-safe positions; a base that took one of them as an
 * input would break every overload here.
 */
namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// Comparer step of the signal factory for a signal without parameters; it can also create the
    /// signal at once.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal>>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Comparer step for a signal with parameters: one method for each parameter's comparer, and
    /// Create when done.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1>, TParameter1>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Two parameters means three type parameters here and three type arguments to the comparer
    /// base. The first is this interface itself, then TParameter1 and TParameter2 in order, so
    /// wherever the base uses its first type argument it means exactly this two-parameter selector.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1, out TParameter2>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2>, TParameter1, TParameter2>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Three parameters. Covariance applies only to reference types: a selector whose parameters
    /// are string, string, string converts to one whose parameters are object, object, object, but
    /// a slot holding int converts only to int.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1, out TParameter2, out TParameter3>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3>, TParameter1, TParameter2, TParameter3>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Four parameters, five type parameters here. The successor base is closed over the signal
    /// type alone, so it is the same interface for every arity with that signal. Code that needs
    /// only the successor can therefore accept a selector of any parameter count.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1, out TParameter2, out TParameter3, out TParameter4>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4>, TParameter1, TParameter2, TParameter3, TParameter4>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Five parameters. The overloads differ only by generic arity, so the compiler picks this one
    /// when six type arguments are written; no overload fills in parameters that are left out.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Six parameters and seven type parameters, listed twice in the base: once inside the self
    /// argument and once after it. Renaming or reordering one here must be mirrored in both lists,
    /// or the base closes over a different selector.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Seven parameters. Since TDispatcherSignal is covariant, a selector for a derived signal
    /// class can stand where one for its base class is expected, as long as the remaining seven
    /// type arguments match or convert.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Eight parameters, nine type parameters and an empty body. All of this interface's members
    /// come from the two bases and differ from the other arities only in their type arguments.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Nine parameters. Nothing in these declarations relates one arity to another except the
    /// shared successor, so a nine-parameter selector does not convert to an eight- or
    /// ten-parameter one.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Ten parameters: eleven type parameters here, and eleven type arguments passed to the
    /// comparer base, the self argument first.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9, out TParameter10>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Eleven parameters, twelve type parameters; the self argument repeats all twelve in
    /// declaration order.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9, out TParameter10, out TParameter11>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Twelve parameters and thirteen type parameters, with TParameter12 last in both the self
    /// argument and the trailing list.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9, out TParameter10, out TParameter11, out TParameter12>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Thirteen parameters: fourteen type parameters here and fourteen type arguments to the
    /// comparer base, each still covariant.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9, out TParameter10, out TParameter11, out TParameter12, out TParameter13>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Fourteen parameters and fifteen type parameters; as with every overload, the successor base
    /// still takes only TDispatcherSignal.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9, out TParameter10, out TParameter11, out TParameter12, out TParameter13, out TParameter14>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Fifteen parameters: sixteen type parameters here, and sixteen type arguments to the comparer
    /// base, the self argument first.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9, out TParameter10, out TParameter11, out TParameter12, out TParameter13, out TParameter14, out TParameter15>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }

    /// <summary>
    /// Sixteen parameters is the largest arity declared here, with seventeen type parameters. A
    /// signal needing more parameters has no comparer step in this file.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelector<out TDispatcherSignal, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9, out TParameter10, out TParameter11, out TParameter12, out TParameter13, out TParameter14, out TParameter15, out TParameter16>
        : ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<TDispatcherSignal, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15, TParameter16>,
          ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
    {
    }
}
