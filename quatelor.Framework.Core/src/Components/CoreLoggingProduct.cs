using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
  /// <summary>
  /// Keeps two indexes over the same events, by name and by code; both must always be updated
  /// together under the write lock.
  /// </summary>
  internal sealed class CoreLoggingProduct
    : ICoreLoggingProduct
  {
    private readonly ICoreLoggingEventCodeProvider _eventCodeProvider;
    private readonly ReaderWriterLockSlim _eventsLock;
    private readonly Dictionary<int, ICoreLoggingEvent> _eventByEventCode;
    private readonly Dictionary<string, ICoreLoggingEvent> _eventByEventName;
    /// <summary>
    /// Cached snapshot of the events; null means it must be rebuilt after a registration.
    /// </summary>
    private IReadOnlyList<ICoreLoggingEvent>? _events;

    public ICoreLoggingContext LoggingContext { get; }
    public int ProductCode { get; }
    public string ProductName { get; }
    public bool IsEnabled { get; }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IReadOnlyList<ICoreLoggingEvent> Events
    {
      get
      {
        // Fast path: most reads find the cache already built and need only a shared lock.
        _eventsLock.EnterReadLock();
        try
        {
          if (_events is not null)
            return _events;
        }
        finally
        {
          _eventsLock.ExitReadLock();
        }
        // The read lock is released before this, because NoRecursion forbids upgrading it; another
        // thread may build the cache in between, hence the ?? below.
        _eventsLock.EnterWriteLock();
        try
        {
          return _events ?? (_events = _eventByEventName.Values.AsReadOnly());
        }
        finally
        {
          _eventsLock.ExitWriteLock();
        }
      }
    }

    internal CoreLoggingProduct(CoreLoggingContext loggingContext, ICoreLoggingEventCodeProvider eventCodeProvider, int productCode,
      string productName, bool isEnabled)
    {
      LoggingContext = loggingContext;
      ProductCode = productCode;
      ProductName = productName;
      IsEnabled = isEnabled;
      _eventCodeProvider = eventCodeProvider;
      _eventsLock = new(LockRecursionPolicy.NoRecursion);
      _events = default;
      _eventByEventCode = [];
      // Name lookups use the provider's comparer, so names that it considers equal count as
      // duplicates.
      _eventByEventName = new(eventCodeProvider.EventNameComparer);
      _events = default;
    }

    /// <summary>
    /// Disposes the lock when the object is collected; exceptions are swallowed so the finalizer
    /// thread never throws.
    /// </summary>
    ~CoreLoggingProduct()
    {
      try
      {
        _eventsLock.Dispose();
      }
      catch
      {
        // ignored
      }
    }

    /// <summary>
    /// Registers a new event or returns existing event.
    /// </summary>
    /// <param name="eventName">The unique event name.</param>
    /// <param name="level">The logging level.</param>
    /// <param name="argumentSeparator">Unused; separates the required from the optional arguments.</param>
    /// <param name="eventCode">A optional unique event code.</param>
    /// <param name="priority">The optional priority, if <see langword="null"/> then the priority of the logging level is used.</param>
    /// <param name="eventLink">A optional help link to the documentation of the event.</param>
    /// <param name="isEnabled">A optional flag that determinates the event is enabled or not.</param>
    /// <param name="throwErrorIfDuplicateAndDifferent">
    /// A flag that determinates whether the call should fail in case of trying to register the same event 
    /// with a different properties. 
    /// </param>
    /// <returns>The newly registered or existing logging event.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="eventName"/>== <see langword="null" />.</exception>
    /// <exception cref="CoreUniqueKeyConstraintException">An event with the same name or code is already registered and <paramref name="throwErrorIfDuplicateAndDifferent"/> == <see langword="true" /></exception>
    /// <seealso cref="eCoreLoggingLevel"/>
    /// <seealso cref="eCorePriority5"/>
    public ICoreLoggingEvent RegisterEvent(string eventName, eCoreLoggingLevel level, NCObject argumentSeparator = null,
      int? eventCode = null, eCorePriority5? priority = null, Uri? eventLink = null, bool? isEnabled = null, bool throwErrorIfDuplicateAndDifferent = true)
    {
      if (eventName is null)
        throw new ArgumentNullException(nameof(eventName));
      var options = new CoreLoggingEventOptions(eventName, level, argumentSeparator, eventCode, priority, eventLink, isEnabled);
      return RegisterEvent(options, throwErrorIfDuplicateAndDifferent);
    }

    /// <summary>
    /// Registers a new logging event.
    /// </summary>
    /// <param name="options">The event options.</param>
    /// <param name="throwErrorIfDuplicateAndDifferent">
    /// A flag that determinates whether the call should fail in case of trying to register the same event 
    /// with a different properties. 
    /// </param>
    /// <returns>The newly registered or existing logging event.</returns>
    /// <exception cref="CoreUniqueKeyConstraintException">An event with the same name or code is already registered and <paramref name="throwErrorIfDuplicateAndDifferent"/> == <see langword="true" /></exception>
    /// <seealso cref="eCoreLoggingLevel"/>
    /// <seealso cref="eCorePriority5"/>
    public ICoreLoggingEvent RegisterEvent(CoreLoggingEventOptions options, bool throwErrorIfDuplicateAndDifferent = true)
    {
      var (eventName, level, eventCode, priority, eventLink, isEnabled, properties) = options;
      // The code is resolved before taking the lock so that the provider call runs outside it.
      var code = eventCode ?? _eventCodeProvider.GetEventCode(eventName);

      _eventsLock.EnterWriteLock();
      try
      {
        // A matching name wins over a matching code; an equal or tolerated duplicate returns the
        // existing event instead of adding a new one.
        if (_eventByEventName.TryGetValue(eventName, out var loggingEvent))
          return throwErrorIfDuplicateAndDifferent && !AreEventsEqual(loggingEvent, eventName, level, eventCode, priority, eventLink, isEnabled)
            ? throw new CoreUniqueKeyConstraintException(eventName)
            : loggingEvent;
        // A different name may still collide on the event code, since codes must be unique too.
        if (_eventByEventCode.TryGetValue(code, out loggingEvent))
          return throwErrorIfDuplicateAndDifferent && !AreEventsEqual(loggingEvent, eventName, level, eventCode, priority, eventLink, isEnabled)
            ? throw new CoreUniqueKeyConstraintException(code)
            : loggingEvent;
        // A missing priority becomes the enum default and a missing enabled flag becomes true.
        var result = new CoreLoggingEvent(this, code, eventName, level, priority ?? default, eventLink, isEnabled ?? true, properties);
        _eventByEventName.Add(eventName, result);
        _eventByEventCode.Add(code, result);
        // Clears the cached list so the next Events read rebuilds it with the new event.
        _events = null;
        return result;
      }
      finally
      {
        _eventsLock.ExitWriteLock();
      }

      // Options left unset (null) match any value already stored; name and level must always
      // match.
      static bool AreEventsEqual(ICoreLoggingEventParameters existingEvent, string? eventName, eCoreLoggingLevel level,
        int? eventCode, eCorePriority5? priority, Uri? eventLink, bool? isEnabled)
      {
        return eventName == existingEvent.EventName && level == existingEvent.Level 
          && (!eventCode.HasValue || eventCode.Value == existingEvent.EventCode)
          && (!isEnabled.HasValue || isEnabled.Value == existingEvent.IsEnabled)
          && (!eventCode.HasValue || eventCode.Value == existingEvent.EventCode)
          && (!priority.HasValue || priority.Value == existingEvent.Priority)
          && (eventLink is null || eventLink == existingEvent.EventLink);
      }
    }

    /// <summary>
    /// Registers missing event codes for the specified <paramref name="entries"/>.
    /// </summary>
    /// <typeparam name="TEntry">The type of entry from which the event parameters are extracted using the given delegates.</typeparam>
    /// <param name="entries">The collection of entries from which the event parameters are extracted.</param>
    /// <param name="eventName">The function that extracts the name of the event from an entry.</param>
    /// <param name="level">The function that extracts the level of the event from an entry.</param>
    /// <param name="argumentSeparator">Unused; separates the required from the optional arguments.</param>
    /// <param name="eventCode">The optional function that extracts the unique event code from an entry.</param>
    /// <param name="priority">The optional function that extracts the priority of the event from an entry.</param>
    /// <param name="eventLink">The optional function that extracts the help link from an entry.</param>
    /// <param name="isEnabled">The optional function that determines whether the event is enabled based on an entry.</param>
    /// <returns>The number of new log events.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="entries"/> == <see langword="null" /> or <paramref name="eventName"/> == <see langword="null" /> or <paramref name="level"/> == <see langword="null" />.</exception>
    public int RegisterMissingEvents<TEntry>(IEnumerable<TEntry> entries, Func<TEntry, string?> eventName, 
      Func<TEntry, eCoreLoggingLevel> level, NCObject argumentSeparator = null, 
      Func<TEntry, int>? eventCode = null, Func<TEntry, eCorePriority5>? priority = null, 
      Func<TEntry, Uri?>? eventLink = null, Func<TEntry, bool>? isEnabled = null)
    {
      if (entries is null)
        throw new ArgumentNullException(nameof(entries));
      if (eventName is null)
        throw new ArgumentNullException(nameof(eventName));
      if (level is null)
        throw new ArgumentNullException(nameof(level));
      // All per-entry delegates are applied lazily inside the callback, while the upgradeable lock
      // is held.
      return RegisterMissingEvents(entries, entry =>
      {
        var name = eventName(entry);
        var lvl = level(entry);
        var code = eventCode?.Invoke(entry);
        var prio = priority?.Invoke(entry);
        var link = eventLink?.Invoke(entry);
        var isEn = isEnabled?.Invoke(entry);
        return new CoreLoggingEventOptions(name, lvl, NCObject.Null, code, prio, link, isEn);
      } );
    }

    /// <summary>
    /// Registers missing event codes for the specified <paramref name="entries"/>.
    /// </summary>
    /// <typeparam name="TEntry">The type of entry from which the event parameters are extracted using the given delegates.</typeparam>
    /// <param name="entries">The collection of entries from which the event parameters are extracted.</param>
    /// <param name="options">The function that extracts the event options of an entry.</param>
    /// <returns>The number of new log events.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="entries"/> == <see langword="null" /> or <paramref name="options"/> == <see langword="null" />.</exception>
    public int RegisterMissingEvents<TEntry>(IEnumerable<TEntry> entries, Func<TEntry, CoreLoggingEventOptions> options)
    {
      if (entries is null)
        throw new ArgumentNullException(nameof(entries));
      if (options is null)
        throw new ArgumentNullException(nameof(options));
      var result = 0;
      // The upgradeable lock allows concurrent readers while scanning and prevents a second writer
      // from interleaving checks and inserts; only one thread can hold it at a time.
      _eventsLock.EnterUpgradeableReadLock();
      try
      {
        foreach (var entry in entries)
        {
          var entryOptions = options(entry);
          var eventName = entryOptions.EventName;
          // Entries without a name are skipped rather than rejected.
          if (eventName is null)
            continue;
          if (_eventByEventName.ContainsKey(eventName))
            continue;
          var code = entryOptions.EventCode ?? _eventCodeProvider.GetEventCode(eventName);
          // An entry whose code is already taken is skipped silently, not thrown, unlike
          // RegisterEvent.
          if (_eventByEventCode.ContainsKey(code))
            continue;
          var level = entryOptions.Level;
          var priority = entryOptions.Priority ?? default;
          var link = entryOptions.EventLink;
          var isEnabled = entryOptions.IsEnabled ?? true;
          var loggingEvent = new CoreLoggingEvent(this, code, eventName, level, priority, link, isEnabled, entryOptions.Properties);
          // Upgrades to the write lock only for the insert, so readers are blocked as briefly as
          // possible.
          _eventsLock.EnterWriteLock();
          try
          {
            _eventByEventName.Add(eventName, loggingEvent);
            _eventByEventCode.Add(code, loggingEvent);
            _events = null;
          }
          finally
          {
            _eventsLock.ExitWriteLock();
          }
          ++result;
        }
      }
      finally
      {
        _eventsLock.ExitUpgradeableReadLock();
      }
      return result;
    }

    /// <summary>
    /// Finds a logging event by event code.
    /// </summary>
    /// <param name="eventCode">The unique event code (identifier).</param>
    /// <param name="loggingEvent">The newly registered or existing logging event.</param>
    /// <returns><see langword="true"/> if the event was found, <see langword="false"/> otherwise.</returns>
    public bool TryGetEvent(int eventCode, [MaybeNullWhen(false)] out ICoreLoggingEvent loggingEvent)
    {
      _eventsLock.EnterReadLock();
      try
      {
        return _eventByEventCode.TryGetValue(eventCode, out loggingEvent);
      }
      finally
      {
        _eventsLock.ExitReadLock();
      }
    }

    /// <summary>
    /// Finds a logging event by event name.
    /// </summary>
    /// <param name="eventName">The unique event name (identifier).</param>
    /// <param name="loggingEvent">The newly registered or existing logging event.</param>
    /// <returns><see langword="true"/> if the event was found, <see langword="false"/> otherwise.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="eventName"/> == <see langword="null" />.</exception>
    public bool TryGetEvent(string eventName, [MaybeNullWhen(false)] out ICoreLoggingEvent loggingEvent)
    {
      if (eventName is null)
        throw new ArgumentNullException(nameof(eventName));
      _eventsLock.EnterReadLock();
      try
      {
        return _eventByEventName.TryGetValue(eventName, out loggingEvent);
      }
      finally
      {
        _eventsLock.ExitReadLock();
      }
    }

    /// <summary>
    /// Creates a product instance that overrides some product properties.
    /// </summary>
    /// <param name="argumentSeparator">Unused; separates the required from the optional arguments.</param>
    /// <param name="productCode">A new product code. The value <see langword="null" /> mean that code do not override.</param>
    /// <param name="productName">A new product name. The value <see langword="null" /> mean that name do not override.</param>
    /// <returns>If the override property is set than new product, otherwise the same instance.</returns>
    public ICoreLoggingProduct Override(NCObject argumentSeparator = null, int? productCode = null, string? productName = null)
    {
      // A new wrapper is made only if code or name actually differs; otherwise the same instance
      // is returned.
      return productCode.HasValue && productCode.Value != ProductCode || productName is not null && productName != ProductName
        ? new CoreLoggingProductOverride(this, productCode, productName)
        : this;
    }
  }
}
