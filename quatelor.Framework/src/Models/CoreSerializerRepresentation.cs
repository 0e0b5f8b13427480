/*
 * Keeps one shared instance per representation value in a case-insensitive concurrent registry, so
 * GetInstance, the implicit string conversion and the predefined Binary, Text and VarInt all
 * return the same object for values that differ only in case. Equality is by reference unless the
 * static switch is turned off, while ordering and hashing compare Value case-insensitively. The
 * first call that creates an entry fixes its display name.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Models
{
    public sealed class CoreSerializerRepresentation : IEquatable<CoreSerializerRepresentation>,
                                               IComparable<CoreSerializerRepresentation>
    {
        /// <summary>The value comparer needed to store known values in a dictionary.</summary>
        public static StringComparer ValueComparer { get; } = StringComparer.OrdinalIgnoreCase;

        /// <summary>Set to true by default, which skips the <see cref="ValueComparer"/> when checking equality.</summary>
        [Browsable(false),
         EditorBrowsable(EditorBrowsableState.Never)]
        public static bool SkipValueComparerForEqualityCheck { get; set; } = true;

        /// <summary>
        /// Static initializers run in textual order, so the registry must come after ValueComparer,
        /// which it uses, and before Binary, Text and VarInt, which add themselves to it.
        /// </summary>
        private static readonly ConcurrentDictionary<string,
            CoreSerializerRepresentation> _kindByValue =
                new ConcurrentDictionary<string, CoreSerializerRepresentation>(ValueComparer);

        /// <summary>
        /// A later lookup of "binary" returns this same object, whose Value stays "BINARY" and
        /// whose ToString gives "Binary".
        /// </summary>
        public static CoreSerializerRepresentation Binary { get; } = GetInstance(
            value: "BINARY", displayName: "Binary");

        public static CoreSerializerRepresentation Text { get; } = GetInstance(
            value: "TEXT", displayName: "Text");

        public static CoreSerializerRepresentation VarInt { get; } = GetInstance(
            value: "VARINT", displayName: "VarInt");

        /// <summary>
        /// Entries created here have no display name, so ToString falls back to Value. A null value
        /// throws from the dictionary before the factory runs.
        /// </summary>
        public static CoreSerializerRepresentation GetInstance(string value) => _kindByValue.GetOrAdd(
            key: value, valueFactory: x => CreateInstance(value: x, displayName: null));

        /// <summary>
        /// GetOrAdd passes the display name to the factory only when the entry is new. A later call
        /// with another display name gets the existing instance with its first name.
        /// </summary>
        public static CoreSerializerRepresentation GetInstance(string value,
                                                               NCObject? _ = null,
                                                               string? displayName = null) => _kindByValue
            .GetOrAdd(key: value, valueFactory: CreateInstance, factoryArgument: displayName);

        private static CoreSerializerRepresentation CreateInstance(string value, string? displayName) =>
            new CoreSerializerRepresentation(value: value, displayName: displayName);

        public static bool operator ==(CoreSerializerRepresentation left, CoreSerializerRepresentation right) =>
            Equals(left: left, right: right);

        public static bool operator !=(CoreSerializerRepresentation left, CoreSerializerRepresentation right) =>
            !Equals(left: left, right: right);

        public static bool operator >(CoreSerializerRepresentation left, CoreSerializerRepresentation right) =>
            Compare(left: left, right: right) > 0;

        public static bool operator <(CoreSerializerRepresentation left, CoreSerializerRepresentation right) =>
            Compare(left: left, right: right) < 0;

        public static bool operator >=(CoreSerializerRepresentation left, CoreSerializerRepresentation right) =>
            Compare(left: left, right: right) >= 0;

        public static bool operator <=(CoreSerializerRepresentation left, CoreSerializerRepresentation right) =>
            Compare(left: left, right: right) <= 0;

        /// <summary>
        /// Null sorts before any instance: (null, null) gives 0 and (null, x) gives -1. A non-null
        /// left defers to CompareTo, which returns 1 for a null right.
        /// </summary>
        internal static int Compare(CoreSerializerRepresentation? left, CoreSerializerRepresentation? right)
        {
            if (object.ReferenceEquals(objA: left,
                                       objB: null))
                return object.ReferenceEquals(objA: right,
                                              objB: null)
                    ? 0
                    : -1;
            return left.CompareTo(other: right);
        }

        /// <summary>
        /// Two nulls are equal, and a null never equals an instance.
        /// </summary>
        internal static bool Equals(CoreSerializerRepresentation? left, CoreSerializerRepresentation? right)
        {
            if (object.ReferenceEquals(objA: left,
                                       objB: null))
                return object.ReferenceEquals(objA: right,
                                              objB: null);
            return left.Equals(other: right);
        }

        public static implicit operator CoreSerializerRepresentation(string value) => GetInstance(value: value);

        [return: NotNullIfNotNull("representation")]
        public static explicit operator string?(CoreSerializerRepresentation? representation) =>
            representation?.Value;

        public string Value { get; }

        private CoreSerializerRepresentation(string value, string? displayName)
        {
            if (value == null)
                throw new ArgumentNullException(paramName: nameof(value));

            Value = value;
            _displayName = displayName;
        }

        public override string ToString() => _displayName ?? Value;

        /// <summary>
        /// Values are compared ordinal ignore-case, so the predefined ones sort BINARY, TEXT,
        /// VARINT, and an instance for "text" compares 0 against Text.
        /// </summary>
        public int CompareTo(CoreSerializerRepresentation? other) => other == null
            ? 1
            : ValueComparer.Compare(x: Value,
                                    y: other.Value);

        /// <summary>
        /// With the switch at its default of true, only identical references are equal. Because the
        /// registry returns one instance per case-insensitive value, "binary" from GetInstance
        /// still equals Binary. Setting the switch to false also accepts a case-insensitive match
        /// on Value.
        /// </summary>
        public bool Equals(CoreSerializerRepresentation? other) => ReferenceEquals(objA: this,
                                                                                   objB: other)
                                                                   || (!SkipValueComparerForEqualityCheck
                                                                       && other != null
                                                                       && ValueComparer.Equals(x: Value,
                                                                                               y: other.Value));

        public override bool Equals(object? obj) =>
            obj is CoreSerializerRepresentation information && Equals(other: information);

        /// <summary>
        /// Hashing uses the same case-insensitive comparer, so values that are equal under either
        /// equality mode share a hash code.
        /// </summary>
        public override int GetHashCode() => ValueComparer.GetHashCode(obj: Value);

        private readonly string? _displayName;
    }
}
