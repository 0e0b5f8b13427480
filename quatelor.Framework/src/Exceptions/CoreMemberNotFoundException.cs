using System;
using System.Globalization;
using JetBrains.Annotations;
using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;

// ReSharper disable once CheckNamespace

namespace quatelor.Framework.Exceptions;

/// <summary>
/// This exception is thrown if a requested type member couldn't be found.
/// </summary>
public class CoreMemberNotFoundException : MemberAccessException
{
    private static string FormatMessage(Type type, string memberName)
    {
        if (type is null)
        {
            // Type is required for the message; a null memberName only leaves an empty slot in the
            // formatted text.
            throw new ArgumentNullException(nameof(type));
        }

        return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.MemberNotFound_Format, type.ToPrettierString(), memberName);
    }

    /// <summary>
    /// Gets the class type containing the missing member.
    /// </summary>
    public Type Type { get; }

    /// <summary>
    /// Gets the case-sensitive name of the missing type member only.
    /// </summary>
    [NotNull]
    public string MemberName { get; }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="type">
    /// The class type containing the missing member.
    /// </param>
    /// <param name="memberName">
    /// The case-sensitive name of the missing type member only.
    /// </param>
    public CoreMemberNotFoundException(Type type, [NotNull] string memberName) : base(FormatMessage(type, memberName))
    {
        Type = type;
        MemberName = memberName;
    }
}
