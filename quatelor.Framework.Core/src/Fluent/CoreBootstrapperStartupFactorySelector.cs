/*
 * Carries out the last step of the bootstrapper startup chain. Each selector holds the adapter and
 * the state created during registration, checks its arguments, and passes that state together with
 * an IoC factory to the adapter's Init. The one-type-parameter class takes a ready factory,
 * optionally with an instance. The two-type-parameter class first builds a host from the stored
 * builder and then derives the factory from that host.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent
{
    internal sealed class CoreBootstrapperStartupFactorySelector<TState> : ICoreBootstrapperStartupFactorySelector
    {
        private readonly ICoreBootstrapperStartupInitiatorAdapter<TState> _adapter;
        private readonly TState _state;

        internal CoreBootstrapperStartupFactorySelector(ICoreBootstrapperStartupInitiatorAdapter<TState> adapter, TState state)
        {
            _adapter = adapter;
            _state = state;
        }

        public ICoreOwnerToken Init(ICoreIOCFactory factory)
        {
            if (factory is null)
                throw new ArgumentNullException(nameof(factory));

            return _adapter.Init(_state, factory);
        }

        public ICoreOwnerToken<TInstance> Init<TInstance>(ICoreIOCFactory factory, TInstance instance)
            where TInstance : notnull
        {
            if (factory is null)
                throw new ArgumentNullException(nameof(factory));

            return _adapter.Init(_state, factory, instance);
        }
    }

    internal sealed class CoreBootstrapperStartupFactorySelector<TState, TBuilder> : ICoreBootstrapperStartupFactorySelector<TBuilder>
    {
        private readonly ICoreBootstrapperStartupInitiatorAdapter<TState> _adapter;
        private readonly TState _state;
        private readonly TBuilder _builder;

        internal CoreBootstrapperStartupFactorySelector(ICoreBootstrapperStartupInitiatorAdapter<TState> adapter,
            TState state, TBuilder builder)
        {
            _adapter = adapter;
            _state = state;
            _builder = builder;
        }

        public ICoreOwnerToken<THost> Init<THost>(Func<TBuilder, THost> buildHost, Func<THost, ICoreIOCFactory> createFactory,
            NCObject? options = null, bool tryDisposeHost = true)
        {
            if (buildHost is null)
                throw new ArgumentNullException(nameof(buildHost));

            if (createFactory is null)
                throw new ArgumentNullException(nameof(createFactory));

            // The host is built before any factory exists. If createFactory throws, nothing else
            // holds the host, so the catch disposes it when it implements IDisposable and rethrows
            // the original exception. A throw from buildHost itself needs no cleanup because no
            // host exists yet.
            var host = buildHost(_builder);
            ICoreIOCFactory factory;
            try
            {
                factory = createFactory(host);
            }
            catch
            {
                (host as IDisposable)?.Dispose();
                throw;
            }

            // The adapter gets the same state that Register used, plus the host, the options (null
            // when omitted) and the tryDisposeHost flag (true by default).
            return _adapter.Init(_state, factory, host, options, tryDisposeHost);
        }
    }
}
