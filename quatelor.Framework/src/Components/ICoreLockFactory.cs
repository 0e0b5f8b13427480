using System.Threading;

using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{

    /// <summary>
    /// ICoreLockFactory.cs
    /// </summary>
    public interface ICoreLockFactory
    {

        #region General Default Values

        /// <summary>
        /// ExclusiveLockDebugMode
        /// </summary>
        eCoreTriState ExclusiveLockDebugMode { get; set; }

        /// <summary>
        /// UseSlimDefault
        /// </summary>
        eCoreTriState UseSlimDefault { get; set; }

        /// <summary>
        /// UseSharedDefault
        /// </summary>
        eCoreTriState UseSharedDefault { get; set; }

        #endregion

        #region ExclusiveLock

        /// <summary>
        /// CreateExclusiveLock
        /// </summary>
        CoreExclusiveLockSlim CreateExclusiveLock();

        /// <summary>
        /// CreateExclusiveLock
        /// </summary>
        CoreExclusiveLockSlim CreateExclusiveLock(object? userState = null, bool isLocked = false, eCoreTriState debugMode = eCoreTriState.UseDefault, bool threadAffinity = false);

        #endregion

        #region WaitHandle

        /// <summary>
        /// WrapWaitHandle
        /// </summary>
        CoreWaitHandle WrapWaitHandle(AutoResetEvent waitHandle);

        /// <summary>
        /// WrapWaitHandle
        /// </summary>
        CoreWaitHandle WrapWaitHandle(ManualResetEvent waitHandle);
    
        /// <summary>
        /// WrapWaitHandle
        /// </summary>
        CoreWaitHandle WrapWaitHandle(ManualResetEventSlim waitHandle);

        /// <summary>
        /// CreateWaitHandle
        /// </summary>
        CoreWaitHandle CreateWaitHandle();

        /// <summary>
        /// CreateWaitHandle
        /// </summary>
        CoreWaitHandle CreateWaitHandle(object? userState = null, bool isSet = false, eCoreTriState useSlim = eCoreTriState.UseDefault, eCoreTriState useShared = eCoreTriState.UseDefault);

        #endregion

        #region Semaphore

        /// <summary>
        /// CreateSemaphore
        /// </summary>
        CoreSemaphoreSlim CreateSemaphore();

        /// <summary>
        /// CreateSemaphore
        /// </summary>
        CoreSemaphoreSlim CreateSemaphore(object? userState = null, int? maxCount = null, eCoreSemaphoreMode mode = eCoreSemaphoreMode.FIFO, eCoreTriState useSlim = eCoreTriState.UseDefault, eCoreTriState useShared = eCoreTriState.UseDefault);

        /// <summary>
        /// CreateSemaphore
        /// </summary>
        CoreSemaphoreSlim CreateSemaphore(int maxCount, eCoreSemaphoreMode mode = eCoreSemaphoreMode.FIFO, object? userState = null, eCoreTriState useSlim = eCoreTriState.UseDefault, eCoreTriState useShared = eCoreTriState.UseDefault);

        /// <summary>
        /// CreateSemaphore
        /// </summary>
        CoreSemaphoreSlim CreateSemaphore(eCoreSemaphoreMode mode, int? maxCount = null, object? userState = null, eCoreTriState useSlim = eCoreTriState.UseDefault, eCoreTriState useShared = eCoreTriState.UseDefault);

        #endregion

        #region LifetimeLock

        /// <summary>
        /// CreateLifetimeLock
        /// </summary>
        CoreLifetimeLockSlim CreateLifetimeLock();

        /// <summary>
        /// CreateLifetimeLock
        /// </summary>
        CoreLifetimeLockSlim CreateLifetimeLock(object? userState = null, eCoreTriState useSlim = eCoreTriState.UseDefault, eCoreTriState useShared = eCoreTriState.UseDefault);

        #endregion

        #region ReaderWriterLock

        /// <summary>
        /// CreateReaderWriterLock
        /// </summary>
        CoreReaderWriterLock CreateReaderWriterLock();

        /// <summary>
        /// CreateReaderWriterLock
        /// </summary>
        CoreReaderWriterLock CreateReaderWriterLock(object? userState = null, eCoreTriState useSlim = eCoreTriState.UseDefault, eCoreTriState useShared = eCoreTriState.UseDefault);

        #endregion

    }

}
