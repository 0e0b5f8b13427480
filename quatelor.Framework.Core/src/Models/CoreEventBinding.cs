using System.Reflection;

using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// One subscription of an event: the handler's target and method, an optional custom sender and
    /// how many times the same handler was added. The subclasses decide how the target is held.
    /// </summary>
    internal abstract class CoreEventBinding
    {
        #region Properties

        internal abstract object? Target { get; }

        internal abstract bool IsAlive { get; }

        internal MethodInfo? Method { get; private set; }

        internal object? CustomSender { get; private set; }

        internal CoreEventMethodInvocator? Invocator { get; private set; }

        /// <summary>
        /// Number of times the handler was added; the handler is called this many times.
        /// </summary>
        internal int Count { get; set; }

        #endregion

        #region Methods

        internal void Init(object? target, MethodInfo method, object? customSender, CoreEventMethodInvocator invocator)
        {
            InitTarget(target);
            Method = method;
            CustomSender = customSender;
            Invocator = invocator;
            Count = 1;
        }

        internal bool IsMatch(object? target, MethodInfo method, object? customSender)
        {
            return Method == method
                && Equals(CustomSender, customSender)
                && TargetEquals(target) == eCoreTriState.True;
        }

        internal bool TryGetLiveTarget(out object? target) => TryGetTarget(out target);

        /// <summary>
        /// Clears the binding and hands it back to the pool it came from.
        /// </summary>
        internal void Release()
        {
            ClearTarget();
            Method = null;
            CustomSender = null;
            Invocator = null;
            Count = 0;
            Recycle();
        }

        /// <summary>
        /// True when the held target is the given one, False when it is another one and UseDefault
        /// when the target is gone.
        /// </summary>
        protected virtual eCoreTriState TargetEquals(object? target)
        {
            if (!TryGetTarget(out object? current))
            {
                return eCoreTriState.UseDefault;
            }

            return ReferenceEquals(current, target) ? eCoreTriState.True : eCoreTriState.False;
        }

        protected abstract void InitTarget(object? target);

        protected abstract void ClearTarget();

        protected abstract bool TryGetTarget(out object? target);

        protected abstract void Recycle();

        #endregion
    }

    /// <summary>
    /// Binds the binding type to the pool it is recycled into.
    /// </summary>
    internal abstract class CoreEventBinding<TBinding> : CoreEventBinding
        where TBinding : CoreEventBinding<TBinding>
    {
        private readonly ICoreInstancePool<TBinding> _instancePool;

        protected CoreEventBinding(ICoreInstancePool<TBinding> instancePool)
        {
            _instancePool = instancePool;
        }

        protected sealed override void Recycle()
        {
            _instancePool.Recycle((TBinding)this);
        }
    }
}
