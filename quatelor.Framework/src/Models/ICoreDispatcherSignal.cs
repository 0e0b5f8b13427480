using quatelor.Framework.Enums;
namespace quatelor.Framework.Models
{
    /// <summary>
    /// Represents the ICoreDispatcherSignal contract.
    /// </summary>
    public interface ICoreDispatcherSignal: ICoreDispatcherSignalBase
    {
        /// <summary>
        /// Invokes signal.
        /// </summary>
        void Invoke();
    }
}
