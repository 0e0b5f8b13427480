/*
 * Immutable options for one logging event: a required name and level, plus an optional code,
 * priority, link, enabled flag and string properties. Every setter builds a new value through the
 * private constructor, which copies the property pairs into a fresh ordinal-keyed dictionary, so
 * an instance never shares its dictionary with another. The property setters first clone the
 * current value with a dictionary that is always present, then change that clone's dictionary in
 * place before returning it. Properties wraps the same dictionary, so it shows those changes. A
 * default instance has no name or level, and any member that reads them throws.
 */
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models;

public readonly struct CoreLoggingEventOptions
{
    private readonly string _eventName;

    private readonly eCoreLoggingLevel? _level;

    private readonly Dictionary<string, string> _properties;

    /// <summary>
    /// Turns a missing dictionary into an empty sequence so the clone always owns a dictionary that
    /// SetProperty can write to. Because this reads EventName and Level, cloning a default instance
    /// throws.
    /// </summary>
    private static CoreLoggingEventOptions CloneWithProperties(CoreLoggingEventOptions instance)
    {
        var eventName = instance.EventName;
        var level = instance.Level;
        var eventCode = instance.EventCode;
        var priority = instance.Priority;
        var eventLink = instance.EventLink;
        var isEnabled = instance.IsEnabled;
        IEnumerable<KeyValuePair<string, string>> properties = instance._properties;

        return new CoreLoggingEventOptions(
            eventName, level, eventCode, priority,
            eventLink, isEnabled, properties ?? Enumerable.Empty<KeyValuePair<string, string>>());
    }
        
    /// <summary>
    /// Works through the dictionary reference held by the struct copy, so writes reach the caller's
    /// value even though the struct is passed by value. A null value removes the key instead of
    /// storing it, and removing an absent key does nothing; for example, setting ("a", null) after
    /// ("a", "1") leaves no "a".
    /// </summary>
    private static void SetProperty(CoreLoggingEventOptions instance, string key, string value)
    {
        if (key == null)
            throw new ArgumentNullException(nameof(key));

        if (value == null)
            instance._properties?.Remove(key);
        else
        {
            (instance._properties ?? throw new CoreInvalidOperationException(
                                          instance, nameof(SetProperty)))[key] = value;
        }
    }

    /// <summary>
    /// Hidden from the debugger because reading it on a default instance throws.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string EventName
        => _eventName ?? throw new CoreInvalidOperationException(this, nameof(EventName));

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public eCoreLoggingLevel Level
        => _level ?? throw new CoreInvalidOperationException(this, nameof(Level));

    public int? EventCode { get; }

    public eCorePriority5? Priority { get; }

    public Uri EventLink { get; }

    public bool? IsEnabled { get; }

    public IReadOnlyDictionary<string, string> Properties { get; }


    /// <summary>
    /// Forwards to the longer overload, leaving the code, priority, link and enabled flag null and
    /// the properties absent.
    /// </summary>
    public CoreLoggingEventOptions(string eventName, eCoreLoggingLevel level)
        : this(eventName, level, NCObject.Null)
    {
    }

    public CoreLoggingEventOptions(
        string eventName, eCoreLoggingLevel level, NCObject namedArgumentsOnly = null,
        int? eventCode = null, eCorePriority5? priority = null, Uri eventLink = null, bool? isEnabled = null)
        : this(eventName, level, eventCode, priority, eventLink, isEnabled, null)
    {
    }

    private CoreLoggingEventOptions(
        string eventName, eCoreLoggingLevel level,
        int? eventCode, eCorePriority5? priority, Uri eventLink, bool? isEnabled,
        IEnumerable<KeyValuePair<string, string>> properties)
    {
        if (eventName is null)
            throw new ArgumentNullException(nameof(eventName));

        _eventName = eventName;
        _level = level;
        // Copying here keeps each instance's dictionary separate, so a Set call on one value never
        // alters the dictionary of the value it came from.
        _properties = properties is null
            ? null
            : new Dictionary<string, string>(properties, StringComparer.Ordinal);

        EventCode = eventCode;
        Priority = priority;
        EventLink = eventLink;
        IsEnabled = isEnabled;
        // Properties stays null until a SetProperty call creates a dictionary; from then on it is
        // a read-only view over _properties.
        Properties = _properties is null
            ? null
            : new ReadOnlyDictionary<string, string>(_properties);
    }

    /// <summary>
    /// Leaves everything unset, so EventName, Level, Deconstruct and every Set method throw
    /// CoreInvalidOperationException on this value.
    /// </summary>
    public CoreLoggingEventOptions()
    {
        _eventName = default;
        _level = default;
        _properties = default;
            
        EventCode = default;
        Priority = default;
        EventLink = default;
        IsEnabled = default;
        Properties = default;
    }

    public void Deconstruct(out string eventName, out eCoreLoggingLevel level, out int? eventCode,
        out eCorePriority5? priority, out Uri eventLink, out bool? isEnabled, out IReadOnlyDictionary<string, string> properties)
    {
        eventName = EventName;
        level = Level;
        eventCode = EventCode;
        priority = Priority;
        eventLink = EventLink;
        isEnabled = IsEnabled;
        properties = Properties;
    }

    /// <summary>
    /// Each single-field setter passes the current dictionary, which the constructor copies, so the
    /// properties carry over. A null eventName throws ArgumentNullException.
    /// </summary>
    public CoreLoggingEventOptions SetEventName(string eventName)
        => new(eventName, Level, EventCode, Priority, EventLink, IsEnabled, _properties);

    public CoreLoggingEventOptions SetLevel(eCoreLoggingLevel level)
        => new(EventName, level, EventCode, Priority, EventLink, IsEnabled, _properties);

    public CoreLoggingEventOptions SetEventCode(int? eventCode)
        => new(EventName, Level, eventCode, Priority, EventLink, IsEnabled, _properties);

    public CoreLoggingEventOptions SetPriority(eCorePriority5? priority)
        => new(EventName, Level, EventCode, priority, EventLink, IsEnabled, _properties);

    public CoreLoggingEventOptions SetEventLink(Uri eventLink)
        => new(EventName, Level, EventCode, Priority, eventLink, IsEnabled, _properties);

    public CoreLoggingEventOptions SetIsEnabled(bool? isEnabled)
        => new(EventName, Level, EventCode, Priority, EventLink, isEnabled, _properties);

    public CoreLoggingEventOptions SetProperty(string key, string value)
    {
        var result = CloneWithProperties(this);
            
        SetProperty(result, key, value);

        return result;
    }

    public CoreLoggingEventOptions SetProperty((string Key, string Value) property)
    {
        var (key, value) = property;
        var result = CloneWithProperties(this);
            
        SetProperty(result, key, value);

        return result;
    }

    public CoreLoggingEventOptions SetProperty(KeyValuePair<string, string> property)
    {
        var (key, value) = property;
        var result = CloneWithProperties(this);
            
        SetProperty(result, key, value);

        return result;
    }


    /// <summary>
    /// Applies the first pair and then each extra pair in order on the same clone. A later
    /// duplicate key overwrites an earlier one, and a later null value removes it. A null key
    /// anywhere throws ArgumentNullException, and no value is returned.
    /// </summary>
    public CoreLoggingEventOptions SetProperty(
        (string Key, string Value) property,
        params (string Key, string Value)[] extraProperties)
    {
        var (key, value) = property;
        var result = CloneWithProperties(this);
            
        SetProperty(result, key, value);

        if (extraProperties is not null)
        {
            foreach (var (regKey, regValue) in extraProperties)
            {
                SetProperty(result, regKey, regValue);
            }
        }

        return result;
    }

    public CoreLoggingEventOptions SetProperty(
        KeyValuePair<string, string> property,
        params KeyValuePair<string, string>[] extraProperties)
    {
        var (key, value) = property;
        var result = CloneWithProperties(this);
            
        SetProperty(result, key, value);

        if (extraProperties is not null)
        {
            foreach (var (regKey, regValue) in extraProperties)
            {
                SetProperty(result, regKey, regValue);
            }
        }

        return result;
    }

    /// <summary>
    /// Applies the pairs in enumeration order on one clone. An empty sequence still yields a copy
    /// whose Properties is an empty dictionary rather than null.
    /// </summary>
    public CoreLoggingEventOptions SetProperty(IEnumerable<(string Key, string Value)> properties)
    {
        if (properties == null)
            throw new ArgumentNullException(nameof(properties));

        var result = CloneWithProperties(this);
            
        foreach (var (regKey, regValue) in properties)
            SetProperty(result, regKey, regValue);

        return result;
    }

    public CoreLoggingEventOptions SetProperty(IEnumerable<KeyValuePair<string, string>> properties)
    {
        if (properties is null)
            throw new ArgumentNullException(nameof(properties));

        var result = CloneWithProperties(this);
            
        foreach (var (regKey, regValue) in properties)
            SetProperty(result, regKey, regValue);

        return result;
    }
}
