/*
 * Compares CoreReferenceException instances by value: type name and member name by ordinal string
 * comparison, and parameters by an array comparer. GetHashCode combines the same three parts with
 * the same comparers, so instances that compare equal also hash equal.
 */
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public sealed class CoreReferenceExceptionEqualityComparer : EqualityComparer<CoreReferenceException>
{
    /// <summary>
    /// Single shared instance, set once by the static constructor.
    /// </summary>
    public static CoreReferenceExceptionEqualityComparer Default { get; }

    static CoreReferenceExceptionEqualityComparer()
    {
        Default = new CoreReferenceExceptionEqualityComparer();
    }

    /// <summary>
    /// Private, so Default is the only instance.
    /// </summary>
    private CoreReferenceExceptionEqualityComparer()
    {
    }

    public override bool Equals(CoreReferenceException x, CoreReferenceException y)
    {
        // Two nulls are equal and one null is unequal; identical references return early before
        // the name and parameter comparisons.
        return x is null
            ? y is null
            : y is not null && (ReferenceEquals(x, y) || (StringComparer.Ordinal.Equals(x.ReferenceTypeName, y.ReferenceTypeName)
                && StringComparer.Ordinal.Equals(x.ReferenceMemberName, y.ReferenceMemberName)
                && CoreArrayEqualityComparer<string>.DefaultArray.Equals(x.ReferenceParameters, y.ReferenceParameters)));
    }

    public override int GetHashCode(CoreReferenceException obj)
    {
        // Null hashes to 0, matching Equals treating two nulls as equal.
        return obj is null
            ? 0
            : CoreHashCode.New
                .AppendItem(obj.ReferenceTypeName, StringComparer.Ordinal)
                .AppendItem(obj.ReferenceMemberName, StringComparer.Ordinal)
                .AppendItem(obj.ReferenceParameters, CoreArrayEqualityComparer<string>.DefaultArray)
                .GetHashCode();
    }
}
