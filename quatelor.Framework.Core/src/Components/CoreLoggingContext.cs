/*
 * Keeps a registry of logging products indexed both by name and by code, a list of attached
 * logging targets, and a per-context sequence of logging times. Each Append overload checks that
 * the event and its product are enabled, takes the current target snapshot, stamps the entry under
 * a write lock with a counter and elapsed times, and passes it to every target whose registration
 * matches. Attach returns an owner token whose release runs Detach. The product list and the
 * target array are each cached and reset to null whenever the underlying collection changes, so
 * readers rebuild them only after a change.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

//////////////////////////////////////////////////////////////////////////////////////////

namespace quatelor.Framework.Components;

/// <summary>
/// Implements a logging context.
/// </summary>
public sealed class CoreLoggingContext : ICoreDedicatedLoggingContext, ICoreLoggingContext, ICoreLoggingSessionIdProperty, ICoreFlush, ICoreFlushAsync
{
    private readonly ICoreLoggingEventCodeProvider _eventCodeProvider;
    private readonly ICoreSystemTimeProvider _systemTimeProvider;
    private readonly ICoreOwnerTokenFactory _tokenFactory;

    /// <summary>
    /// Guards both product dictionaries and the cached product list; lookups take the read lock and
    /// registration takes the write lock, and NoRecursion forbids a thread from re-entering it.
    /// </summary>
    private readonly ReaderWriterLockSlim _productsLock;
    /// <summary>
    /// Built from the provider's method, so the session id is generated on the first read of
    /// SessionId rather than in the constructor, and only once for this context.
    /// </summary>
    private readonly Lazy<string> _sessionId;
    /// <summary>
    /// Both dictionaries always receive the same product in the same registration, so a product is
    /// reachable by its code and by its name.
    /// </summary>
    private readonly Dictionary<int, ICoreLoggingProduct> _productByProductCode;
    /// <summary>
    /// Uses the provider's comparer, so whether two names collide depends on that comparer, while
    /// the code dictionary uses plain integer equality.
    /// </summary>
    private readonly Dictionary<string, ICoreLoggingProduct> _productByProductName;
    /// <summary>
    /// Null means the list must be rebuilt on the next read of Products; registration sets it back
    /// to null.
    /// </summary>
    private IReadOnlyList<ICoreLoggingProduct>? _products;

    /// <summary>
    /// Exclusive lock guarding the registration list and its cached array.
    /// </summary>
    private readonly CoreExclusiveLockSlim _targetsLock;
    private readonly List<TargetRegistration> _targetRegistrations;
    /// <summary>
    /// Array handed out to readers so they can enumerate without holding the lock; it is replaced,
    /// never modified, and reset to null on each attach or successful detach.
    /// </summary>
    private TargetRegistration[]? _lastTargetRegistrations;

    /// <summary>
    /// Only ever taken in write mode, so it serializes time stamping and delivery across all Append
    /// calls.
    /// </summary>
    private readonly ReaderWriterLockSlim _loggingTimeLock;
    /// <summary>
    /// Starts at zero, so the first stamped entry gets counter 1.
    /// </summary>
    private long _lastLoggingTimeCounter;
    private CoreTimeStamp _lastLoggingTimeStamp;

    /// <summary>
    /// Null productCode or isEnabled act as wildcards and only the name must always match, compared
    /// with the string == operator. Example: existing ("A", 5, enabled) against request ("A", null,
    /// false) fails on isEnabled and returns false.
    /// </summary>
    private static bool AreProductsEqual(ICoreLoggingProductParameters existingProduct, string productName, int? productCode, bool? isEnabled)
    {
        if (productName == existingProduct.ProductName)
        {
            if (!productCode.HasValue || productCode.Value == existingProduct.ProductCode)
            {
                return !isEnabled.HasValue || isEnabled.Value == existingProduct.IsEnabled;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true only when the event is non-null and enabled and it has a non-null product that
    /// is also enabled.
    /// </summary>
    private static bool IsEventEnabled(ICoreLoggingEvent? loggingEvent)
    {
        if (loggingEvent != null && loggingEvent.IsEnabled)
        {
            var product = loggingEvent.Product;
            if (product != null)
            {
                return product.IsEnabled;
            }
        }

        return false;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string SessionId => _sessionId.Value;

    public ICoreLoggingLevelFilter LevelFilter { get; }

    /// <summary>
    /// Double-checked build: a read lock serves the cached list, and only on a miss is the read
    /// lock released and the write lock taken, because the lock cannot be upgraded from read to
    /// write. The ??= covers another thread having built the list in between.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IReadOnlyList<ICoreLoggingProduct> Products
    {
        get
        {
            _productsLock.EnterReadLock();
            try
            {
                if (_products != null)
                {
                    return _products;
                }
            }
            finally
            {
                _productsLock.ExitReadLock();
            }

            _productsLock.EnterWriteLock();
            try
            {
                return _products ??= _productByProductName.Values.AsReadOnly();
            }
            finally
            {
                _productsLock.ExitWriteLock();
            }
        }
    }

    /// <summary>
    /// Every dependency is required; the event code provider supplies both the name comparer and
    /// default product codes, and the lock factory is used only for the target lock.
    /// </summary>
    public CoreLoggingContext(ICoreLoggingSessionIdProvider sessionIdProvider, ICoreLoggingLevelFilter levelFilter, ICoreLoggingEventCodeProvider eventCodeProvider, ICoreSystemTimeProvider systemTimeProvider, ICoreOwnerTokenFactory tokenFactory, ICoreLockFactory lockFactory)
    {
        if (sessionIdProvider == null) throw new ArgumentNullException(nameof(sessionIdProvider));
        if (levelFilter == null) throw new ArgumentNullException(nameof(levelFilter));
        if (eventCodeProvider == null) throw new ArgumentNullException(nameof(eventCodeProvider));
        if (systemTimeProvider == null) throw new ArgumentNullException(nameof(systemTimeProvider));
        if (tokenFactory == null) throw new ArgumentNullException(nameof(tokenFactory));
        if (lockFactory == null) throw new ArgumentNullException(nameof(lockFactory));

        _eventCodeProvider = eventCodeProvider;
        LevelFilter = levelFilter;
        _systemTimeProvider = systemTimeProvider;
        _tokenFactory = tokenFactory;
        _sessionId = new Lazy<string>(sessionIdProvider.GenerateSessionId);

        _productsLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        _productByProductCode = new Dictionary<int, ICoreLoggingProduct>();
        _productByProductName = new Dictionary<string, ICoreLoggingProduct>(eventCodeProvider.ProductNameComparer);
        _products = null;

        _targetsLock = lockFactory.CreateExclusiveLock();
        _targetRegistrations = new List<TargetRegistration>();
        _lastTargetRegistrations = null;

        _loggingTimeLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        _lastLoggingTimeCounter = 0L;
        _lastLoggingTimeStamp = default;
    }

    /// <summary>
    /// Disposes only the products lock, and swallows any error because an exception escaping a
    /// finalizer would terminate the process.
    /// </summary>
    ~CoreLoggingContext()
    {
        try
        {
            _productsLock.Dispose();
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Lookup by code under the read lock, so it never sees a product half-registered into one
    /// dictionary only.
    /// </summary>
    public bool TryGetProduct(int productCode, [MaybeNullWhen(false)] out ICoreLoggingProduct loggingProduct)
    {
        _productsLock.EnterReadLock();
        try
        {
            return _productByProductCode.TryGetValue(productCode, out loggingProduct);
        }
        finally
        {
            _productsLock.ExitReadLock();
        }
    }

    public bool TryGetProduct(string productName, [MaybeNullWhen(false)] out ICoreLoggingProduct loggingProduct)
    {
        _productsLock.EnterReadLock();
        try
        {
            return _productByProductName.TryGetValue(productName, out loggingProduct);
        }
        finally
        {
            _productsLock.ExitReadLock();
        }
    }

    /// <summary>
    /// Packs the arguments into options and defers to the options overload.
    /// </summary>
    public ICoreLoggingProduct RegisterProduct(string productName, NCObject? _ = null, int? productCode = null, bool? isEnabled = null, bool throwErrorIfDuplicateAndDifferent = true)
    {
        var options = new CoreLoggingProductOptions(productName, _, productCode, isEnabled);
        return RegisterProduct(options, throwErrorIfDuplicateAndDifferent);
    }

    /// <summary>
    /// When no code is given, the effective code comes from the provider before the lock is taken.
    /// The name is checked first, then the code. Example: "Core" holds code 7 and "Net" is
    /// registered with code 7, so the name misses, the code hits, the names differ and it throws
    /// with code 7; with throwErrorIfDuplicateAndDifferent false the existing "Core" product is
    /// returned instead.
    /// </summary>
    public ICoreLoggingProduct RegisterProduct(CoreLoggingProductOptions options, bool throwErrorIfDuplicateAndDifferent = true)
    {
        var (productName, productCode, isEnabled) = options;
        var effectiveProductCode = productCode ?? _eventCodeProvider.GetProductCode(productName);

        _productsLock.EnterWriteLock();
        try
        {
            if (_productByProductName.TryGetValue(productName, out var existingProduct))
            {
                // Compares against the caller's explicit code, not the effective one, so an
                // omitted code never causes a mismatch.
                if (!throwErrorIfDuplicateAndDifferent || AreProductsEqual(existingProduct, productName, productCode, isEnabled))
                {
                    return existingProduct;
                }

                throw new CoreUniqueKeyConstraintException(productName);
            }

            if (_productByProductCode.TryGetValue(effectiveProductCode, out existingProduct))
            {
                if (!throwErrorIfDuplicateAndDifferent || AreProductsEqual(existingProduct, productName, productCode, isEnabled))
                {
                    return existingProduct;
                }

                throw new CoreUniqueKeyConstraintException(effectiveProductCode);
            }

            // Products are enabled unless the caller says otherwise, and each one gets a reference
            // back to this context.
            var product = new CoreLoggingProduct(this, _eventCodeProvider, effectiveProductCode, productName, isEnabled ?? true);
            _productByProductName.Add(productName, product);
            _productByProductCode.Add(effectiveProductCode, product);
            // The new product must appear in Products, so the cached list is dropped.
            _products = null;
            return product;
        }
        finally
        {
            _productsLock.ExitWriteLock();
        }
    }

    public ICoreOwnerToken<ICoreLoggingTarget> Attach(ICoreLoggingTarget target)
    {
        if (target == null) throw new ArgumentNullException(nameof(target));

        return Attach(new TargetRegistration(target));
    }

    public ICoreOwnerToken<ICoreLoggingTarget> Attach(ICoreLoggingTarget target, Func<ICoreLoggingEntry, bool> predicate)
    {
        if (target == null) throw new ArgumentNullException(nameof(target));
        if (predicate == null) throw new ArgumentNullException(nameof(predicate));

        return Attach(new TargetRegistrationWithPredicate(target, predicate));
    }

    /// <summary>
    /// Target.Attached runs before the registration is added, so if it throws nothing is registered
    /// and no token is created. Each call wraps the target in a new registration, so attaching the
    /// same target twice yields two entries that are detached independently through their own
    /// tokens.
    /// </summary>
    private ICoreOwnerToken<ICoreLoggingTarget> Attach(TargetRegistration targetRegistration)
    {
        targetRegistration.Target.Attached();

        _targetsLock.EnterLock();
        try
        {
            _targetRegistrations.Add(targetRegistration);
            _lastTargetRegistrations = null;
        }
        finally
        {
            _targetsLock.ExitLock();
        }

        // The token is keyed on the registration object and exposes the target; releasing it calls
        // Detach with that registration.
        return _tokenFactory.RelayToken
            .WithKeyAndInstance<TargetRegistration, ICoreLoggingTarget>(targetRegistration, targetRegistration.Target)
            .Call(new Action<TargetRegistration>(Detach))
            .Create();
    }

    /// <summary>
    /// Removal matches the registration object itself, since TargetRegistration does not override
    /// Equals. Target.Detached is called outside the lock whether or not the removal found the
    /// registration, and its errors are swallowed.
    /// </summary>
    private void Detach(TargetRegistration targetRegistration)
    {
        _targetsLock.EnterLock();
        try
        {
            if (_targetRegistrations.Remove(targetRegistration))
            {
                _lastTargetRegistrations = null;
            }
        }
        finally
        {
            _targetsLock.ExitLock();
        }

        try
        {
            targetRegistration.Target.Detached();
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Enumerates the registration array taken at call time, lazily; a null predicate returns every
    /// attached target.
    /// </summary>
    public IEnumerable<ICoreLoggingTarget> GetAttachedLoggingTargets(NCObject? _ = null, Func<ICoreLoggingTarget, bool>? predicate = null)
    {
        var targets = GetLoggingTargetRegistrations().Select(x => x.Target);
        return predicate != null ? targets.Where(predicate) : targets;
    }

    /// <summary>
    /// Null roles are dropped and duplicates collapse in the set; if no role remains the result is
    /// empty rather than all targets. Matching uses the set's default ordinal comparison, so roles
    /// ("file", null) match a target with role "file" but not "File".
    /// </summary>
    public IEnumerable<ICoreLoggingTarget> GetAttachedLoggingTargets(params string[] roles)
    {
        if (roles == null) throw new ArgumentNullException(nameof(roles));

        var rolesSet = new HashSet<string>();
        foreach (var role in roles)
        {
            if (role != null)
            {
                rolesSet.Add(role);
            }
        }

        if (rolesSet.Count != 0)
        {
            return GetLoggingTargetRegistrations()
                .Select(x => x.Target)
                .Where(x => x.Roles.Any(rolesSet.Contains));
        }

        return Enumerable.Empty<ICoreLoggingTarget>();
    }

    /// <summary>
    /// Same as the untyped overload but keeps only targets assignable to TLoggingTarget before
    /// applying the predicate.
    /// </summary>
    public IEnumerable<TLoggingTarget> GetAttachedLoggingTargetsOf<TLoggingTarget>(NCObject? _ = null, Func<TLoggingTarget, bool>? predicate = null)
        where TLoggingTarget : ICoreLoggingTarget
    {
        var targets = GetLoggingTargetRegistrations().Select(x => x.Target).OfType<TLoggingTarget>();
        return predicate != null ? targets.Where(predicate) : targets;
    }

    /// <summary>
    /// Same role rules as the untyped overload, applied after filtering by type.
    /// </summary>
    public IEnumerable<TLoggingTarget> GetAttachedLoggingTargetsOf<TLoggingTarget>(params string[] roles)
        where TLoggingTarget : ICoreLoggingTarget
    {
        if (roles == null) throw new ArgumentNullException(nameof(roles));

        var rolesSet = new HashSet<string>();
        foreach (var role in roles)
        {
            if (role != null)
            {
                rolesSet.Add(role);
            }
        }

        if (rolesSet.Count != 0)
        {
            return GetLoggingTargetRegistrations()
                .Select(x => x.Target)
                .OfType<TLoggingTarget>()
                .Where(x => x.Roles.Any(rolesSet.Contains));
        }

        return Enumerable.Empty<TLoggingTarget>();
    }

    /// <summary>
    /// Rebuilds the array only after an attach or detach; every caller between changes shares the
    /// same array, so it must not be modified.
    /// </summary>
    private TargetRegistration[] GetLoggingTargetRegistrations()
    {
        _targetsLock.EnterLock();
        try
        {
            return _lastTargetRegistrations ??= _targetRegistrations.ToArray();
        }
        finally
        {
            _targetsLock.ExitLock();
        }
    }

    /// <summary>
    /// Mutates the counter and last stamp without its own locking, so callers must hold the write
    /// lock on _loggingTimeLock. The first entry reports zero since the last entry. Example: stamps
    /// t1 then t2 give the second entry an elapsed-since-last of Subtract(t2, t1), while
    /// elapsed-since-start is always the current date minus the provider's start date.
    /// </summary>
    private CoreLoggingTime GetLoggingTime()
    {
        var counter = ++_lastLoggingTimeCounter;
        var date = _systemTimeProvider.GetCurrentDate();
        var elapsedSinceStart = date - _systemTimeProvider.StartDate;
        TimeSpan elapsedSinceLast;

        if (counter == 1L)
        {
            _lastLoggingTimeStamp = _systemTimeProvider.GetCurrentTimeStamp();
            elapsedSinceLast = TimeSpan.Zero;
        }
        else
        {
            var previousTimeStamp = _lastLoggingTimeStamp;
            var currentTimeStamp = _lastLoggingTimeStamp = _systemTimeProvider.GetCurrentTimeStamp();
            elapsedSinceLast = _systemTimeProvider.Subtract(currentTimeStamp, previousTimeStamp);
        }

        return new CoreLoggingTime(counter, date, elapsedSinceStart, elapsedSinceLast);
    }

    /// <summary>
    /// The target snapshot is taken before the time lock, so a target attached meanwhile misses
    /// this entry. The time is stamped even when no target exists, so the counter advances on every
    /// enabled append. Holding the write lock through delivery makes targets receive entries in
    /// counter order, and errors from a registration's IsMatch or a target's Append are swallowed
    /// so the remaining targets still receive the entry.
    /// </summary>
    public void Append(ICoreLoggingEvent loggingEvent, string message, ICoreLoggingCallerInfo callerInfo, string[] tags, byte[][] data, IReadOnlyDictionary<string, string> properties, NCObject? _ = null, bool skipIsEnabledCheck = false)
    {
        if (loggingEvent == null) throw new ArgumentNullException(nameof(loggingEvent));
        if (!skipIsEnabledCheck && !IsEventEnabled(loggingEvent)) return;

        var sessionId = SessionId;
        var targetRegistrations = GetLoggingTargetRegistrations();

        _loggingTimeLock.EnterWriteLock();
        try
        {
            var loggingTime = GetLoggingTime();
            var count = targetRegistrations.Length;
            if (count == 0) return;

            // The entry records the calling thread's current culture.
            var entry = new CoreLoggingMessageEntry(sessionId, loggingEvent, loggingTime, message, callerInfo, tags, data, properties, CultureInfo.CurrentCulture);
            for (var i = 0; i < count; i++)
            {
                try
                {
                    var targetRegistration = targetRegistrations[i];
                    if (targetRegistration.IsMatch(entry))
                    {
                        targetRegistration.Target.Append(entry);
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }
        finally
        {
            _loggingTimeLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Same flow as the message overload, but the exception is required and the entry carries it
    /// instead of a message.
    /// </summary>
    public void Append(ICoreLoggingEvent loggingEvent, Exception exception, ICoreLoggingCallerInfo callerInfo, string[] tags, byte[][] data, IReadOnlyDictionary<string, string> properties, NCObject? _ = null, bool skipIsEnabledCheck = false)
    {
        if (loggingEvent == null) throw new ArgumentNullException(nameof(loggingEvent));
        if (exception == null) throw new ArgumentNullException(nameof(exception));
        if (!skipIsEnabledCheck && !IsEventEnabled(loggingEvent)) return;

        var sessionId = SessionId;
        var targetRegistrations = GetLoggingTargetRegistrations();

        _loggingTimeLock.EnterWriteLock();
        try
        {
            var loggingTime = GetLoggingTime();
            var count = targetRegistrations.Length;
            if (count == 0) return;

            var entry = new CoreLoggingExceptionEntry(sessionId, loggingEvent, loggingTime, exception, callerInfo, tags, data, properties, CultureInfo.CurrentCulture);
            for (var i = 0; i < count; i++)
            {
                try
                {
                    var targetRegistration = targetRegistrations[i];
                    if (targetRegistration.IsMatch(entry))
                    {
                        targetRegistration.Target.Append(entry);
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }
        finally
        {
            _loggingTimeLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Same flow, with an entry carrying both the message and the exception, which must not be
    /// null.
    /// </summary>
    public void Append(ICoreLoggingEvent loggingEvent, string message, Exception exception, ICoreLoggingCallerInfo callerInfo, string[] tags, byte[][] data, IReadOnlyDictionary<string, string> properties, NCObject? _ = null, bool skipIsEnabledCheck = false)
    {
        if (loggingEvent == null) throw new ArgumentNullException(nameof(loggingEvent));
        if (exception == null) throw new ArgumentNullException(nameof(exception));
        if (!skipIsEnabledCheck && !IsEventEnabled(loggingEvent)) return;

        var sessionId = SessionId;
        var targetRegistrations = GetLoggingTargetRegistrations();

        _loggingTimeLock.EnterWriteLock();
        try
        {
            var loggingTime = GetLoggingTime();
            var count = targetRegistrations.Length;
            if (count == 0) return;

            var entry = new CoreLoggingExceptionMessageEntry(sessionId, loggingEvent, loggingTime, exception, message, callerInfo, tags, data, properties, CultureInfo.CurrentCulture);
            for (var i = 0; i < count; i++)
            {
                try
                {
                    var targetRegistration = targetRegistrations[i];
                    if (targetRegistration.IsMatch(entry))
                    {
                        targetRegistration.Target.Append(entry);
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }
        finally
        {
            _loggingTimeLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Flushes targets one after another from the current snapshot without the time lock, so it can
    /// run alongside appends; an exception from one target stops the flush of the targets after it.
    /// </summary>
    public void Flush()
    {
        var targetRegistrations = GetLoggingTargetRegistrations();
        for (int i = 0, count = targetRegistrations.Length; i < count; i++)
        {
            targetRegistrations[i].Target.Flush();
        }
    }

    /// <summary>
    /// Awaits each target's flush before starting the next, with the same snapshot and error
    /// behavior as Flush.
    /// </summary>
    public async Task FlushAsync()
    {
        var targetRegistrations = GetLoggingTargetRegistrations();
        for (int i = 0, numberOfTargetRegistrations = targetRegistrations.Length; i < numberOfTargetRegistrations; i++)
        {
            await targetRegistrations[i].Target.FlushAsync().ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Gives each attachment its own object identity for removal through its token; the base
    /// registration accepts every entry.
    /// </summary>
    private class TargetRegistration : ICorePredicate<ICoreLoggingEntry>
    {
        internal ICoreLoggingTarget Target { get; }

        internal TargetRegistration(ICoreLoggingTarget target)
        {
            Target = target;
        }

        public virtual bool IsMatch(ICoreLoggingEntry value)
        {
            return true;
        }
    }

    /// <summary>
    /// Delivers to the target only the entries for which the supplied predicate returns true.
    /// </summary>
    private sealed class TargetRegistrationWithPredicate : TargetRegistration
    {
        private readonly Func<ICoreLoggingEntry, bool> _predicate;

        internal TargetRegistrationWithPredicate(ICoreLoggingTarget target, Func<ICoreLoggingEntry, bool> predicate)
            : base(target)
        {
            _predicate = predicate ?? throw new ArgumentNullException(nameof(predicate));
        }

        public override bool IsMatch(ICoreLoggingEntry value)
        {
            return _predicate(value);
        }
    }
}
