using System.Threading.Tasks;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// ICoreOwnerTokenSource
    /// </summary>
    public interface ICoreOwnerTokenSource
    {

        #region Dispose

        /// <summary>
        /// Dispose
        /// </summary>
        void Dispose(long token);

        /// <summary>
        /// Dispose
        /// </summary>
        void Dispose(long token, bool suppressExceptions);

        #endregion

        #region DisposeAsync

        /// <summary>
        /// DisposeAsync
        /// </summary>
        ValueTask DisposeAsync(long token);

        /// <summary>
        /// DisposeAsync
        /// </summary>
        ValueTask DisposeAsync(long token, bool suppressExceptions);

        #endregion

    }

    /// <summary>
    /// ICoreOwnerTokenSource
    /// </summary>
    public interface ICoreOwnerTokenSource<out TInstance> : ICoreOwnerTokenSource
    {

        /// <summary>
        /// GetInstance
        /// </summary>
        TInstance GetInstance(long token);

    }

}
