/*
 * Abstract bases that give invocators one call shape: Invoke() with no argument, or Invoke(TItem)
 * with a single item that the multi-parameter forms fill with a tuple.
 */
namespace quatelor.Framework.Models;

internal abstract class CoreDispatcherSignalInvocatorBase
{
    #region Constructors

    protected CoreDispatcherSignalInvocatorBase()
    {
    }

    #endregion

    #region Methods

    internal abstract void Invoke();

    #endregion
}

internal abstract class CoreDispatcherSignalInvocatorBase<TItem>
{
    #region Constructors

    protected CoreDispatcherSignalInvocatorBase()
    {
    }

    #endregion

    #region Methods

    internal abstract void Invoke(TItem item);

    #endregion
}
