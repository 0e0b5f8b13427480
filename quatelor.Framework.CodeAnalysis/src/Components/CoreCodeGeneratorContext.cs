/*
 * Hands out one shared generator context, held only through a weak reference so it can be
 * collected once nothing else holds it and rebuilt on the next GetInstance call. A spin lock built
 * on an interlocked flag guards both the lookup and the creation. The context lazily builds a pool
 * of generator states and a source output generator. It lends states out wrapped in owner tokens
 * that route them back into the pool through RecycleCodeGeneratorState.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components {
    internal sealed partial class CoreCodeGeneratorContext {
        #region Constructors/Destructors
        /// <summary>
        /// The finalizer disposes the lifetime token when the collector reclaims the context, which
        /// can happen once the weak singleton reference is the only one left.
        /// </summary>
        ~CoreCodeGeneratorContext()
        {
            _lifetimeToken.Dispose();
        }
        #endregion

        #region Fields
        /// <summary>
        /// Weak rather than strong, so the static field does not keep the context alive; a null or
        /// dead reference makes GetInstance build a new context.
        /// </summary>
        private static WeakReference? _instance;
        /// <summary>
        /// 0 means free and 1 means held; only EnterInstanceLock and ExitInstanceLock change it.
        /// </summary>
        private static int _instanceLockFlag;

        private readonly ICoreOwnerToken _lifetimeToken;
        private readonly ICoreOwnerTokenFactory _tokenFactory;

        private readonly Lazy<ICoreInstancePool<CoreCodeGeneratorState>> _codeGeneratorStatePool;
        private readonly ICoreInstanceProvider<ICoreDeclarationAnalyzer> _declarationAnalyzerProvider;
        private readonly Lazy<ICoreSourceOutputGenerator> _sourceOutputGenerator;
        #endregion

        #region Properties
        /// <summary>
        /// Hidden from debugger views, so inspecting the context does not force the Lazy to create
        /// the pool.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICoreInstancePool<CoreCodeGeneratorState> CodeGeneratorStatePool =>
            _codeGeneratorStatePool.Value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IEnumerable<ICoreDeclarationAnalyzer> DeclarationAnalyzers
            => _declarationAnalyzerProvider.GetInstances();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ICoreSourceOutputGenerator SourceOutputGenerator =>
            _sourceOutputGenerator.Value;
        #endregion

        #region Initialization
        static CoreCodeGeneratorContext()
        {
            _instance = null;
            _instanceLockFlag = 0;
        }
        #endregion

        #region Methods
        internal static CoreCodeGeneratorContext GetInstance()
        {
            EnterInstanceLock();
            try {
                CoreCodeGeneratorContext instance;
                // A live reference is reused; a null Target read here raises
                // CoreInvalidOperationException instead of falling through to creation.
                if(_instance is { IsAlive: true })
                    instance = (CoreCodeGeneratorContext?)_instance.Target
                                ?? throw new CoreInvalidOperationException(
                                    typeof(CoreCodeGeneratorContext),
                                    nameof(GetInstance));
                else {
                    instance = new CoreCodeGeneratorContext();
                    // Passing false gives short weak tracking, which stops tracking the context
                    // once it becomes eligible for finalization.
                    _instance = new WeakReference(
                        instance,
                        false);
                }

                return instance;
            }
            finally {
                ExitInstanceLock();
            }
        }

        [DebuggerStepThrough]
        private static void EnterInstanceLock() {
            // Fast path swaps 0 to 1 and returns; otherwise SpinWait spins, backing off to
            // yielding, until the swap succeeds.
            if(Interlocked.CompareExchange(ref _instanceLockFlag, 1, 0) == 0)
                return;

            var spinner = new SpinWait();
            do spinner.SpinOnce();
            while (Interlocked.CompareExchange(ref _instanceLockFlag, 1, 0) != 0);
        }

        [DebuggerStepThrough]
        private static void ExitInstanceLock() {
            // Swaps 1 back to 0; finding 0 means the lock was released without being held, which
            // is reported as CoreInvalidOperationException.
            if(Interlocked.CompareExchange(ref _instanceLockFlag, 0, 1) != 1)
                throw new CoreInvalidOperationException(
                    typeof(CoreCodeGeneratorContext),
                    nameof(ExitInstanceLock));
        }

        internal ICoreOwnerToken<ICoreCodeGeneratorState> GetCodeGeneratorState()
        {
            var state = CodeGeneratorStatePool.GetInstance();

            // The pooled state is wrapped in a token that is given RecycleCodeGeneratorState as
            // its callback, so the state is meant to return to the pool through the token rather
            // than through the caller.
            return _tokenFactory.RelayToken.WithInstance<ICoreCodeGeneratorState, CoreCodeGeneratorState>(state)
                              .Call(RecycleCodeGeneratorState).Create();
        }

        private void RecycleCodeGeneratorState(CoreCodeGeneratorState state) {
            CodeGeneratorStatePool.Recycle(state);
        }
        #endregion
    }
}
