/*
 * Routes every Log call on this event into a single Append path, which checks the event, its
 * product and the level filter before handing the entry to the product's logging context. Log
 * called on the event itself passes no caller information and uses the event's own properties.
 * WithProperty and UseSpecificCaller return a CoreLoggingEventLogger subclass. That subclass
 * supplies caller information and a property dictionary of its own, then calls back into Append.
 * Override builds a new event from this one instead of changing it. The logging check runs again
 * on every Append and every read of IfEnabled, against the filter the context holds at that
 * moment.
 */
namespace quatelor.Framework.Components;

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

/// <summary>
/// A logging event of a product. Logging through it is skipped when the event or its product is
/// disabled or when the level filter of the logging context turns its level and priority off;
/// otherwise the entry is appended to the product's logging context.
/// </summary>
internal sealed class CoreLoggingEvent : ICoreLoggingEvent
{
    public ICoreLoggingProduct Product { get; }

    public int EventCode { get; }

    public string EventName { get; }

    public eCoreLoggingLevel Level { get; }

    public eCorePriority5 Priority { get; }

    public Uri EventLink { get; }

    public bool IsEnabled { get; }

    public IReadOnlyDictionary<string, string> Properties { get; }

    /// <summary>
    /// This event while logging is on for it, else null, for calls like IfEnabled?.Log(...).
    /// </summary>
    public ICoreLoggingEvent IfEnabled => IsLogging() ? this : null!;

    public ICoreLoggingLogMethods UseStackTrace => new CoreLoggingEventStackTraceLogger(this);

    /// <summary>
    /// Only product and eventName are required; eventLink and properties are stored as given even
    /// when null, and a null Properties is passed on unchanged by Append.
    /// </summary>
    internal CoreLoggingEvent(ICoreLoggingProduct product, int eventCode, string eventName, eCoreLoggingLevel level,
        eCorePriority5 priority, Uri? eventLink, bool isEnabled, IReadOnlyDictionary<string, string>? properties)
    {
        Product = product ?? throw new ArgumentNullException(nameof(product));
        EventCode = eventCode;
        EventName = eventName ?? throw new ArgumentNullException(nameof(eventName));
        Level = level;
        Priority = priority;
        EventLink = eventLink!;
        IsEnabled = isEnabled;
        Properties = properties!;
    }

    public ICoreLoggingLogMethods UseSpecificCaller(object callerReference, [CallerMemberName] string? callerMemberName = null)
    {
        if (callerReference is null)
        {
            throw new ArgumentNullException(nameof(callerReference));
        }

        // A Type passed as the reference is used as the caller type itself, so a static member can
        // pass typeof(X); any other object contributes its runtime type.
        Type callerType = callerReference as Type ?? callerReference.GetType();
        // Only the type's full name and the member name are recorded; the last two caller fields
        // stay null.
        return new SpecificCallerLogger(this, new CoreLoggingCallerInfo(callerType.FullName, callerMemberName, null, null));
    }

    public ICoreLoggingEvent Override(Action<ICoreLoggingEventParametersOverride> parametersOverride)
    {
        if (parametersOverride is null)
        {
            throw new ArgumentNullException(nameof(parametersOverride));
        }

        // The override object starts with nothing set; the delegate fills in only what should
        // change, and each value left null falls back to this event's own value below.
        CoreLoggingEventParametersOverride parameters = new();
        parametersOverride(parameters);

        // SetEventLink is a separate flag so that an explicit null link can replace an existing
        // one, which a ?? fallback could not express; IsEnabled is always copied from this event.
        return new CoreLoggingEvent(
            Product.Override(NCObject.Null, parameters.ProductCode, parameters.ProductName),
            parameters.EventCode ?? EventCode,
            parameters.EventName ?? EventName,
            parameters.Level ?? Level,
            parameters.Priority ?? Priority,
            parameters.SetEventLink ? parameters.EventLink : EventLink,
            IsEnabled,
            parameters.GetProperties(Properties!)!);
    }

    /// <summary>
    /// All Log overloads on the event pass null caller info and null properties, so Append uses the
    /// event's Properties. For example, Log("x", "a", "b") binds to the message-and-tags overload.
    /// </summary>
    public void Log(string message, Exception? exception) => Append(null, message, exception, null, null, null);

    public void Log(string message, Exception? exception, byte[][]? data) => Append(null, message, exception, data, null, null);

    public void Log(string message, Exception? exception, byte[][]? data, params string[] tags) => Append(null, message, exception, data, tags, null);

    public void Log(string message, Exception? exception, params string[] tags) => Append(null, message, exception, null, tags, null);

    public void Log(Exception? exception) => Append(null, null, exception, null, null, null);

    public void Log(Exception? exception, byte[][]? data) => Append(null, null, exception, data, null, null);

    public void Log(Exception? exception, byte[][]? data, params string[] tags) => Append(null, null, exception, data, tags, null);

    public void Log(Exception? exception, params string[] tags) => Append(null, null, exception, null, tags, null);

    public void Log(string? message) => Append(null, message, null, null, null, null);

    public void Log(string? message, byte[][]? data) => Append(null, message, null, data, null, null);

    public void Log(string? message, byte[][]? data, params string[] tags) => Append(null, message, null, data, tags, null);

    public void Log(string? message, params string[] tags) => Append(null, message, null, null, tags, null);

    public void Log() => Append(null, null, null, null, null, null);

    /// <summary>
    /// Each WithProperty call starts a fresh PropertyLogger, so properties added in one chain never
    /// reach the event or another chain.
    /// </summary>
    public ICoreLoggingLogMethods WithProperty(string key, string value) => new PropertyLogger(this).WithProperty(key, value);

    public ICoreLoggingLogMethods WithProperty((string, string) property) => new PropertyLogger(this).WithProperty(property);

    public ICoreLoggingLogMethods WithProperty(KeyValuePair<string, string> property) => new PropertyLogger(this).WithProperty(property);

    public ICoreLoggingLogMethods WithProperty((string, string) property, params (string, string)[] extraProperties) => new PropertyLogger(this).WithProperty(property, extraProperties);

    public ICoreLoggingLogMethods WithProperty(KeyValuePair<string, string> property, params KeyValuePair<string, string>[] extraProperties) => new PropertyLogger(this).WithProperty(property, extraProperties);

    public ICoreLoggingLogMethods WithProperty(IEnumerable<(string, string)> properties) => new PropertyLogger(this).WithProperty(properties);

    public ICoreLoggingLogMethods WithProperty(IEnumerable<KeyValuePair<string, string>> properties) => new PropertyLogger(this).WithProperty(properties);

    /// <summary>
    /// Hands the entry to the logging context when logging is on for this event: an entry with an
    /// exception becomes an exception entry, with or without its message.
    /// </summary>
    internal void Append(ICoreLoggingCallerInfo? callerInfo, string? message, Exception? exception, byte[][]? data, string[]? tags, IReadOnlyDictionary<string, string>? properties)
    {
        // The check comes first, so a disabled or filtered entry never reads the logging context
        // or chooses an overload.
        if (!IsLogging())
        {
            return;
        }

        ICoreLoggingContext loggingContext = Product.LoggingContext;
        // Null here means the caller added no properties of its own, so the event's properties are
        // used.
        properties ??= Properties;
        // Without an exception the message overload is used even when the message is null, as with
        // Log(); an exception alone picks the exception overload, and both together pick the
        // combined one.
        if (exception is null)
        {
            loggingContext.Append(this, message!, callerInfo!, tags!, data!, properties!);
        }
        else if (message is null)
        {
            loggingContext.Append(this, exception, callerInfo!, tags!, data!, properties!);
        }
        else
        {
            loggingContext.Append(this, message, exception, callerInfo!, tags!, data!, properties!);
        }
    }

    private bool IsLogging()
    {
        // Both the event and its product must be enabled; either flag being off ends the check
        // before the filter is read.
        if (!IsEnabled || !Product.IsEnabled)
        {
            return false;
        }

        // A null filter means every level and priority is logged.
        ICoreLoggingLevelFilter levelFilter = Product.LoggingContext.LevelFilter;
        if (levelFilter is null)
        {
            return true;
        }

        // A product-specific filter, looked up by name and code, replaces the general filter
        // entirely; the chosen filter's indexer decides for this level and priority pair.
        return levelFilter.TryGetProductSpecificFilter(Product.ProductName, Product.ProductCode, out ICoreLoggingLevelFilter? productFilter)
            ? productFilter[Level, Priority]
            : levelFilter[Level, Priority];
    }

    /// <summary>
    /// Logs without caller information; it only carries the properties added to it.
    /// </summary>
    private sealed class PropertyLogger(CoreLoggingEvent loggingEvent) : CoreLoggingEventLogger(loggingEvent)
    {
        /// <summary>
        /// No caller info, so entries look like plain event logs apart from the added properties.
        /// </summary>
        protected override CoreLoggingCallerInfo GetCallerInfo() => null!;

        /// <summary>
        /// Returning itself is enough because the event creates a new PropertyLogger for each
        /// chain, so later WithProperty calls add to the same dictionary.
        /// </summary>
        protected override CoreLoggingEventLogger AsMutable() => this;
    }

    /// <summary>
    /// Logs with the caller given to UseSpecificCaller.
    /// </summary>
    private sealed class SpecificCallerLogger(CoreLoggingEvent loggingEvent, CoreLoggingCallerInfo callerInfo) : CoreLoggingEventLogger(loggingEvent)
    {
        /// <summary>
        /// False on the instance UseSpecificCaller returns, true only on copies made by AsMutable.
        /// </summary>
        private bool _isMutable;

        protected override CoreLoggingCallerInfo GetCallerInfo() => callerInfo;

        /// <summary>
        /// The first WithProperty copies the logger, so the one returned by UseSpecificCaller stays
        /// without properties and can be reused; further calls on the copy add to it in place.
        /// </summary>
        protected override CoreLoggingEventLogger AsMutable() => _isMutable ? this : new SpecificCallerLogger(LoggingEvent, callerInfo) { _isMutable = true };
    }
}
