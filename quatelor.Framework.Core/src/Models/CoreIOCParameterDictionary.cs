/*
 * Holds the parameters for one resolution and answers lookups by name or by type. Init adds
 * parameters through AddParameter. TryGetValue searches names first, then exact types, then scans
 * typed parameters for an assignable one. Cleanup resets all maps and flags, so a pooled instance
 * starts empty, and the flags let lookups skip maps that were never filled.
 */
using quatelor.Framework.Components;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Set of parameters to be used internally.
    /// </summary>
    internal sealed class CoreIOCParameterDictionary : ICoreIOCParameterDictionary
    {
        #region Methods

        internal static void Cleanup(CoreIOCParameterDictionary instance)
        {
            instance._valueByName.Clear();
            instance._valueByType.Clear();
            instance._wildcardParameters.Clear();
            instance._hasNamedValues = false;
            instance._hasWildcardParameters = false;
        }

        internal void Init(CoreIOCParameter parameter)
        {
            AddParameter(parameter);
        }

        internal void Init(CoreIOCParameter parameter, IReadOnlyList<CoreIOCParameter>? moreParameters)
        {
            AddParameter(parameter);
            if (moreParameters == null)
            {
                return;
            }

            var count = moreParameters.Count;
            for (var i = 0; i < count; i++)
            {
                AddParameter(moreParameters[i]);
            }
        }

        internal void Init(IReadOnlyList<CoreIOCParameter>? parameters)
        {
            if (parameters == null)
            {
                return;
            }

            var count = parameters.Count;
            for (var i = 0; i < count; i++)
            {
                AddParameter(parameters[i]);
            }
        }

        private void AddParameter(CoreIOCParameter parameter)
        {
            // When names repeat, the first parameter's value is kept and later ones are ignored.
            if (parameter.Name != null && !_valueByName.ContainsKey(parameter.Name))
            {
                _valueByName.Add(parameter.Name, parameter.Value);
                _hasNamedValues = true;
            }

            if (parameter.TypeOfValue != null)
            {
                // TryAdd keeps only the first value per exact type, but the list takes every typed
                // parameter, so later ones can still match assignable types during the scan.
                _valueByType.TryAdd(parameter.TypeOfValue, parameter.Value);
                _wildcardParameters.Add(new KeyValuePair<Type, object>(parameter.TypeOfValue, parameter.Value));
                _hasWildcardParameters = true;
            }
        }

        public bool TryGetValue(string name, Type type, [NotNullWhen(true)] out object? value)
        {
            // A named hit counts only if its value is an instance of the requested type; a null
            // value or a wrong type falls through to the type lookups.
            if (_hasNamedValues && name != null && _valueByName.TryGetValue(name, out value) && type.IsInstanceOfType(value))
            {
                return true;
            }

            if (!_hasWildcardParameters)
            {
                value = null;
                return false;
            }

            // This map holds exact types plus types cached by earlier scan hits, so a repeated
            // request skips the scan.
            if (_valueByType.TryGetValue(type, out value))
            {
                return true;
            }

            var count = _wildcardParameters.Count;
            for (var i = 0; i < count; i++)
            {
                var wildcardParameter = _wildcardParameters[i];
                // Example: a parameter typed List<int> satisfies a request for IEnumerable<int>;
                // the first match in insertion order wins and is cached.
                if (type.IsAssignableFrom(wildcardParameter.Key))
                {
                    _valueByType.Add(type, value = wildcardParameter.Value);
                    return true;
                }
            }

            // The failed lookup above already set value to null.
            return false;
        }

        #endregion Methods

        #region Constructors / Destructor

        public CoreIOCParameterDictionary()
        {
            _valueByName = new Dictionary<string, object>(CoreIOCContainer.InstanceNameComparer);
            _valueByType = new Dictionary<Type, object>();
            _wildcardParameters = new List<KeyValuePair<Type, object>>();
            _hasNamedValues = false;
            _hasWildcardParameters = false;
        }

        #endregion Constructors / Destructor

        #region Fields

        private readonly Dictionary<string, object> _valueByName;
        private readonly Dictionary<Type, object> _valueByType;
        private readonly List<KeyValuePair<Type, object>> _wildcardParameters;
        private bool _hasNamedValues;
        private bool _hasWildcardParameters;

        #endregion Fields
    }
}
