/*
 * Hands out pooled parameter dictionaries filled from one parameter, a parameter plus extra ones,
 * or a list, and takes them back. Each GetInstance overload takes an instance from the pool and
 * runs the matching Init. If Init throws, the instance goes back to the pool before the exception
 * is rethrown, so a failed initialization does not lose a pooled object. A null or empty list
 * yields a shared empty dictionary instead, which Recycle recognizes and skips.
 */
namespace quatelor.Framework.Models
{
    using quatelor.Framework.Components;
    using quatelor.Framework.Exceptions;

    internal sealed class CoreIOCParameterDictionaryPool
    {
        private readonly ICoreInstancePool<CoreIOCParameterDictionary> _instancePool;

        internal CoreIOCParameterDictionaryPool(ICoreInstancePoolFactory instancePoolFactory)
        {
#pragma warning disable CA2000 // Dispose objects before losing scope => reviewed
            // CoreIOCParameterDictionary.Cleanup is handed to the pool factory as the cleanup
            // callback for the pooled dictionaries.
            this._instancePool = instancePoolFactory.CreateInstancePool<CoreIOCParameterDictionary>(null, 0, null, null, CoreIOCParameterDictionary.Cleanup);
#pragma warning restore CA2000 // Dispose objects before losing scope
        }

        internal ICoreIOCParameterDictionary GetInstance(CoreIOCParameter parameter)
        {
            var instance = this._instancePool.GetInstance();
            try
            {
                instance.Init(parameter);
            }
            catch
            {
                this._instancePool.Recycle(instance);
                throw;
            }
            return instance;
        }

        internal ICoreIOCParameterDictionary GetInstance(CoreIOCParameter parameter, CoreIOCParameter[] moreParameters)
        {
            var instance = this._instancePool.GetInstance();
            try
            {
                instance.Init(parameter, moreParameters);
            }
            catch
            {
                this._instancePool.Recycle(instance);
                throw;
            }
            return instance;
        }

        internal ICoreIOCParameterDictionary GetInstance(IReadOnlyList<CoreIOCParameter>? parameters)
        {
            // Null and zero-count lists never touch the pool; callers may still pass the shared
            // result to Recycle, which returns early for it.
            if (parameters == null || parameters.Count == 0)
            {
                return CoreIOCEmptyParameterDictionary.DefaultInstance;
            }

            var instance = this._instancePool.GetInstance();
            try
            {
                instance.Init(parameters!);
            }
            catch
            {
                this._instancePool.Recycle(instance);
                throw;
            }
            return instance;
        }

        internal void Recycle(ICoreIOCParameterDictionary instance)
        {
            if (ReferenceEquals(instance, CoreIOCEmptyParameterDictionary.DefaultInstance))
            {
                return;
            }
            // Only the pooled implementation can go back into the pool; any other
            // ICoreIOCParameterDictionary raises CoreTypeNotSupportedException instead.
            if (instance is not CoreIOCParameterDictionary instanceImpl)
            {
                throw new CoreTypeNotSupportedException(instance.GetType(), typeof(CoreIOCParameterDictionary));
            }
            this._instancePool.Recycle(instanceImpl);
        }
    }
}
