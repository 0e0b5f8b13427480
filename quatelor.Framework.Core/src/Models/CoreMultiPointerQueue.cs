namespace quatelor.Framework.Models
{
    /// <summary>queue with multi pointer</summary>
    public sealed class CoreMultiPointerQueue<TItem> : CoreMultiPointerQueueBase<TItem>
    {
        /// <summary>constructor</summary>
        public CoreMultiPointerQueue() { }
        /// <summary>constructor</summary>
        /// <param name="autoClear">Release or clear empty slots automatically</param>
        public CoreMultiPointerQueue(Enums.eCoreTriState autoClear) : base(autoClear) { }
        /// <summary>constructor</summary>
        /// <param name="capacity">Initial capacity for internal list</param>
        public CoreMultiPointerQueue(int capacity) : base(capacity) { }
        /// <summary>constructor</summary>
        /// <param name="capacity">Initial capacity for internal list</param>
        /// <param name="autoClear">Release or clear empty slots automatically</param>
        public CoreMultiPointerQueue(int? capacity, Enums.eCoreTriState autoClear) : base(capacity, autoClear) { }
    }
}
