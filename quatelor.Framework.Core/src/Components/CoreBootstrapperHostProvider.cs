/*
 * Holds at most one host object at a time behind a reader-writer lock, so reads of Host can run
 * together while setting and clearing are exclusive. A set succeeds only while no host is held. It
 * returns an owner token built to call ResetHost with that same instance, and that call is how the
 * slot is freed again. SetHost turns a refused set into an exception, while TrySetHost returns
 * null.
 */
using System.Threading;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public sealed class CoreBootstrapperHostProvider : CoreDisposable, ICoreBootstrapperHostProvider
{
    private readonly ICoreOwnerTokenFactory _tokenFactory;

    private readonly ReaderWriterLockSlim _hostLock;

    private object? _host;

    public object? Host
    {
        get
        {
            _hostLock.EnterReadLock();

            try
            {
                return _host;
            }
            finally
            {
                _hostLock.ExitReadLock();
            }
        }
    }

    public CoreBootstrapperHostProvider(ICoreOwnerTokenFactory? tokenFactory = null)
    {
        // Without a factory argument, tokens come from the shared fallback factory.
        _tokenFactory = tokenFactory ?? CoreBootstrapperStartupState.FallbackTokenFactory;

        _hostLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);

        _host = null;
    }

    ~CoreBootstrapperHostProvider()
    {
        // Exceptions from disposal during finalization are swallowed so they do not escape the
        // finalizer.
        try
        {
            TryDispose();
        }
        catch
        {
            ;
        }
    }

    protected override void SecureDispose()
    {
        _hostLock.Dispose();
    }

    public ICoreOwnerToken SetHost(object host)
    {
        _ = host ?? throw new ArgumentNullException(nameof(host));

        // A null result means a host is already held, so Host is treated as read-only and the call
        // is reported as an invalid operation.
        return TrySetHostInternal(host) ?? throw (new CoreInvalidOperationException(this, new CorePropertyIsReadOnlyException(nameof(Host)), nameof(SetHost)));
    }

    public ICoreOwnerToken? TrySetHost(object host)
    {
        _ = host ?? throw new ArgumentNullException(nameof(host));

        return TrySetHostInternal(host);
    }

    private ICoreOwnerToken? TrySetHostInternal(object host)
    {
        _hostLock.EnterWriteLock();

        try
        {
            if (_host is not null)
            {
                return null;
            }

            // The token is created before _host is assigned, so if building it throws, the slot
            // stays empty.
            ICoreOwnerToken<object?> token = _tokenFactory.RelayToken
                                                                   .WithInstance(host)
                                                                   .Call(ResetHost)
                                                                   .Create();

            _host = host;

            return token;
        }
        finally
        {
            _hostLock.ExitWriteLock();
        }
    }

    private void ResetHost(object? host)
    {
        _hostLock.EnterWriteLock();

        try
        {
            // Reference comparison: a token whose host was already cleared and replaced by another
            // instance leaves that newer host untouched.
            if (_host == host)
            {
                _host = null;
            }
        }
        finally
        {
            _hostLock.ExitWriteLock();
        }
    }
}
