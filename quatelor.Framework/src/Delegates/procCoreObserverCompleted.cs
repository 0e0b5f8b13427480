// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Delegates
{
    /// <summary>
    /// Signals that an observer has completed; it carries no arguments.
    /// </summary>
    public delegate void procCoreObserverCompleted();
}
