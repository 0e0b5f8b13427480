/*
 * Forms the shared base of the loggers the event returns: each Log overload asks the subclass for
 * caller information and forwards it, with this logger's property dictionary, to
 * CoreLoggingEvent.Append, which makes the enabled and level checks. WithProperty first asks
 * AsMutable for the instance that may be changed, writes into that instance's dictionary and
 * returns it, so chained calls accumulate on one logger. The dictionary is created on the first
 * property; while it is null, Append falls back to the event's properties.
 */
namespace quatelor.Framework.Components;

using System;
using System.Collections.Generic;

using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

/// <summary>
/// Logs a <see cref="CoreLoggingEvent"/> with caller information and properties of its own. Each
/// Log method takes the caller information itself, so a stack trace taken there starts two frames
/// above the caller.
/// </summary>
internal abstract class CoreLoggingEventLogger : ICoreLoggingLogMethods
{
    /// <summary>
    /// Null until the first property is set; after that it holds a copy of the event's properties
    /// plus the ones added, keyed ordinally.
    /// </summary>
    private Dictionary<string, string>? _properties;

    protected CoreLoggingEventLogger(CoreLoggingEvent loggingEvent)
    {
        LoggingEvent = loggingEvent ?? throw new ArgumentNullException(nameof(loggingEvent));
    }

    protected CoreLoggingEvent LoggingEvent { get; }

    /// <summary>
    /// Called once per Log call, just before the entry is forwarded.
    /// </summary>
    protected abstract CoreLoggingCallerInfo GetCallerInfo();

    /// <summary>
    /// Returns a logger that keeps the properties added to it.
    /// </summary>
    protected abstract CoreLoggingEventLogger AsMutable();

    /// <summary>
    /// Each overload fills the parts it doesn't take with null, matching the event's own Log
    /// overloads.
    /// </summary>
    public void Log(string message, Exception? exception) => Append(GetCallerInfo(), message, exception, null, null);

    public void Log(string message, Exception? exception, byte[][]? data) => Append(GetCallerInfo(), message, exception, data, null);

    public void Log(string message, Exception? exception, byte[][]? data, params string[] tags) => Append(GetCallerInfo(), message, exception, data, tags);

    public void Log(string message, Exception? exception, params string[] tags) => Append(GetCallerInfo(), message, exception, null, tags);

    public void Log(Exception? exception) => Append(GetCallerInfo(), null, exception, null, null);

    public void Log(Exception? exception, byte[][]? data) => Append(GetCallerInfo(), null, exception, data, null);

    public void Log(Exception? exception, byte[][]? data, params string[] tags) => Append(GetCallerInfo(), null, exception, data, tags);

    public void Log(Exception? exception, params string[] tags) => Append(GetCallerInfo(), null, exception, null, tags);

    public void Log(string? message) => Append(GetCallerInfo(), message, null, null, null);

    public void Log(string? message, byte[][]? data) => Append(GetCallerInfo(), message, null, data, null);

    public void Log(string? message, byte[][]? data, params string[] tags) => Append(GetCallerInfo(), message, null, data, tags);

    public void Log(string? message, params string[] tags) => Append(GetCallerInfo(), message, null, null, tags);

    public void Log() => Append(GetCallerInfo(), null, null, null, null);

    public ICoreLoggingLogMethods WithProperty(string key, string value) => AsMutable().SetProperty(key, value);

    public ICoreLoggingLogMethods WithProperty((string, string) property) => AsMutable().SetProperty(property.Item1, property.Item2);

    public ICoreLoggingLogMethods WithProperty(KeyValuePair<string, string> property) => AsMutable().SetProperty(property.Key, property.Value);

    /// <summary>
    /// The first property goes through AsMutable, and the extras go onto the returned logger, so
    /// all of them land on the same instance.
    /// </summary>
    public ICoreLoggingLogMethods WithProperty((string, string) property, params (string, string)[] extraProperties)
    {
        CoreLoggingEventLogger logger = AsMutable().SetProperty(property.Item1, property.Item2);
        foreach ((string key, string value) in extraProperties)
        {
            logger.SetProperty(key, value);
        }

        return logger;
    }

    public ICoreLoggingLogMethods WithProperty(KeyValuePair<string, string> property, params KeyValuePair<string, string>[] extraProperties)
    {
        CoreLoggingEventLogger logger = AsMutable().SetProperty(property.Key, property.Value);
        foreach (KeyValuePair<string, string> extraProperty in extraProperties)
        {
            logger.SetProperty(extraProperty.Key, extraProperty.Value);
        }

        return logger;
    }

    /// <summary>
    /// The null check comes before AsMutable; an empty sequence still returns the mutable logger,
    /// so a SpecificCallerLogger is copied even when nothing is added.
    /// </summary>
    public ICoreLoggingLogMethods WithProperty(IEnumerable<(string, string)> properties)
    {
        if (properties is null)
        {
            throw new ArgumentNullException(nameof(properties));
        }

        CoreLoggingEventLogger logger = AsMutable();
        foreach ((string key, string value) in properties)
        {
            logger.SetProperty(key, value);
        }

        return logger;
    }

    public ICoreLoggingLogMethods WithProperty(IEnumerable<KeyValuePair<string, string>> properties)
    {
        if (properties is null)
        {
            throw new ArgumentNullException(nameof(properties));
        }

        CoreLoggingEventLogger logger = AsMutable();
        foreach (KeyValuePair<string, string> property in properties)
        {
            logger.SetProperty(property.Key, property.Value);
        }

        return logger;
    }

    /// <summary>
    /// A null key throws, but a null value is stored as it is.
    /// </summary>
    private CoreLoggingEventLogger SetProperty(string key, string value)
    {
        if (key is null)
        {
            throw new ArgumentNullException(nameof(key));
        }

        // The event's own properties come first; a property set here replaces one of the same key.
        _properties ??= LoggingEvent.Properties is { } eventProperties
            ? new Dictionary<string, string>(eventProperties, StringComparer.Ordinal)
            : new Dictionary<string, string>(StringComparer.Ordinal);
        // Last write wins: with event properties {"a":"1"},
        // WithProperty("a","2").WithProperty("a","3") leaves {"a":"3"}.
        _properties[key] = value;
        return this;
    }

    private void Append(ICoreLoggingCallerInfo callerInfo, string? message, Exception? exception, byte[][]? data, string[]? tags)
    {
        // _properties may still be null here, which makes the event use its own properties.
        LoggingEvent.Append(callerInfo, message, exception, data, tags, _properties);
    }
}
