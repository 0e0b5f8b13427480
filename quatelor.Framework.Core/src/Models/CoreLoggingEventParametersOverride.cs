/*
 * Collects optional overrides for a logging event through a fluent interface. Each explicitly
 * implemented method sets one value and returns the same instance, so calls can be chained.
 * Properties are recorded in call order in a list created on first use, and a null value marks a
 * key for removal. GetProperties(eventProperties) later applies those records over the event's own
 * properties, or over nothing once SkipProperties was called; later records for the same key win.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models
{
    internal sealed class CoreLoggingEventParametersOverride : ICoreLoggingEventParametersOverride
    {
        /// <summary>
        /// Created by the first SetProperty; until then both this and Properties stay null. Its
        /// entries can hold null values despite the non-nullable type, because SetProperty forces
        /// them in.
        /// </summary>
        private List<KeyValuePair<string, string>>? _properties;


        internal int? ProductCode { get; private set; }

        internal string? ProductName { get; private set; }


        internal int? EventCode { get; private set; }

        internal string? EventName { get; private set; }


        internal eCoreLoggingLevel? Level { get; private set; }

        internal eCorePriority5? Priority { get; private set; }

        internal Uri? EventLink { get; private set; }

        /// <summary>
        /// Records that the link was set explicitly, possibly to null, which EventLink alone cannot
        /// tell apart from never set.
        /// </summary>
        internal bool SetEventLink { get; private set; }


        internal bool SkipEventProperties { get; private set; }

        /// <summary>
        /// Read-only view over the recorded list, created together with it, so it reflects later
        /// additions.
        /// </summary>
        internal IReadOnlyList<KeyValuePair<string, string>>? Properties { get; private set; }


        internal CoreLoggingEventParametersOverride()
        {
            ProductCode = default;

            ProductName = default;

            EventCode = default;

            EventName = default;

            Level = default;

            Priority = default;

            EventLink = default;

            SetEventLink = default;

            SkipEventProperties = default;

            Properties = default;

            _properties = default;
        }

        ICoreLoggingEventParametersOverride ICoreLoggingEventParametersOverride.ProductCode(int productCode)
        {
            ProductCode = productCode;

            return this;
        }

        ICoreLoggingEventParametersOverride ICoreLoggingEventParametersOverride.ProductName(string productName)
        {
            if (productName == null) throw new ArgumentNullException(nameof(productName));

            ProductName = productName;

            return this;
        }


        ICoreLoggingEventParametersOverride ICoreLoggingEventParametersOverride.EventCode(int eventCode)
        {
            EventCode = eventCode;

            return this;
        }

        ICoreLoggingEventParametersOverride ICoreLoggingEventParametersOverride.EventName(string eventName)
        {
            if (eventName == null) throw new ArgumentNullException(nameof(eventName));

            EventName = eventName;

            return this;
        }


        ICoreLoggingEventParametersOverride ICoreLoggingEventParametersOverride.Level(eCoreLoggingLevel level)
        {
            Level = level;
            
            return this;
        }

        ICoreLoggingEventParametersOverride ICoreLoggingEventParametersOverride.Priority(eCorePriority5 priority)
        {
            Priority = priority;

            return this;
        }

        ICoreLoggingEventParametersOverride ICoreLoggingEventParametersOverride.EventLink(Uri? eventLink)
        {
            EventLink = eventLink;

            SetEventLink = true;

            return this;
        }



        /// <summary>
        /// Drops the properties recorded so far. Later WithProperty calls still add entries, and
        /// those are then merged onto an empty set instead of the event's properties.
        /// </summary>
        ICoreLoggingEventParametersOverride ICoreLoggingEventParametersOverride.SkipProperties()
        {
            SkipEventProperties = true;

            _properties?.Clear();

            return this;
        }





        ICoreLoggingEventParametersOverride ICoreLoggingEventParametersOverride.WithProperty(string key, string? value)
        {
            SetProperty(key, value);

            return this;
        }

        ICoreLoggingEventParametersOverride ICoreLoggingEventParametersOverride.WithProperty((string Key, string? Value) property)
        {
            SetProperty(property.Key, property.Value);

            return this;
        }

        ICoreLoggingEventParametersOverride ICoreLoggingEventParametersOverride.WithProperty(KeyValuePair<string, string?> property)
        { 
            SetProperty(property.Key, property.Value);

            return this;
        }


        ICoreLoggingEventParametersOverride ICoreLoggingEventParametersOverride.WithProperty((string Key, string? Value) property, params (string Key, string? Value)[]? extraProperties)
        {
            SetProperty(property.Key, property.Value);

            // A null params array adds nothing; the first property is always recorded.
            if (extraProperties != null)
                foreach ((string key, string? value) in extraProperties)
                    SetProperty(key, value);

            return this;
        }

        ICoreLoggingEventParametersOverride ICoreLoggingEventParametersOverride.WithProperty(KeyValuePair<string, string?> property, params KeyValuePair<string, string?>[]? extraProperties)
        {
            SetProperty(property.Key, property.Value);

            if (extraProperties != null)
                foreach ((string key, string? value) in extraProperties)
                    SetProperty(key, value);

            return this;
        }


        ICoreLoggingEventParametersOverride ICoreLoggingEventParametersOverride.WithProperty(IEnumerable<(string Key, string? Value)> properties)
        {
            // Unlike the params overloads, this overload rejects a null sequence.
            if (properties == null) throw new ArgumentNullException(nameof(properties));

            foreach ((string key, string? value) in properties) SetProperty(key, value);

            return this;
        }

        ICoreLoggingEventParametersOverride ICoreLoggingEventParametersOverride.WithProperty(IEnumerable<KeyValuePair<string, string?>> properties)
        {
            if (properties == null) throw new ArgumentNullException(nameof(properties));

            foreach ((string key, string? value) in properties) SetProperty(key, value);

            return this;
        }


        internal IReadOnlyDictionary<string, string?>? GetProperties(IReadOnlyDictionary<string, string?>? eventProperties)
        {
            List<KeyValuePair<string, string>>? properties = _properties;

            // With nothing recorded, the event properties pass through unchanged, or null comes
            // back when skipping was requested.
            if (properties == null || properties.Count == 0) return SkipEventProperties ? default : eventProperties;

            // The event properties are copied into a new ordinal-keyed dictionary, so the caller's
            // dictionary is never modified.
            Dictionary<string, string?> result = SkipEventProperties || eventProperties == null
                ? new(StringComparer.Ordinal)
                : new(eventProperties, StringComparer.Ordinal);

            int propertiesCount = properties.Count;

            for (int i = 0; i < propertiesCount; i++)
            {
                KeyValuePair<string, string?> property = properties[i];

                // Records apply in order. For example, event {a:1} with records (a,2), (b,3),
                // (a,null) gives {b:3}, because the null removes a after it was set.
                if (property.Value == null) result.Remove(property.Key);

                else result[property.Key] = property.Value;
            }

            return result;
        }


        private List<KeyValuePair<string, string>> GetProperties()
        {
            List<KeyValuePair<string, string>>? properties = _properties;

            if (properties != null) return properties;

            // Creates the list and its read-only Properties view together on first use.
            Properties = (properties = _properties = new()).AsReadOnly();

            return properties;
        }

        private void SetProperty(string key, string? value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));

            // The null-forgiving operator lets null values into the list, and
            // GetProperties(eventProperties) reads them as removals.
            GetProperties().Add(new(key, value!));
        }
    }
}
