using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;

using JetBrains.Annotations;
using quatelor.Framework.Enums;

// ReSharper disable once CheckNamespace

namespace quatelor.Framework.Exceptions;

/// <summary>
/// This exception is thrown if the expression used to determine the sorting is invalid.
/// </summary>
public class CoreInvalidOrderExpressionException : Exception
{
    /// <summary>
    /// Gets <see cref="eCoreInvalidOrderExpressionErrorCode" />.
    /// </summary>
    public eCoreInvalidOrderExpressionErrorCode ErrorCode { get; }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="errorCode">
    /// <see cref="eCoreInvalidOrderExpressionErrorCode" />
    /// </param>
    /// <param name="message">
    /// The error message.
    /// </param>
    public CoreInvalidOrderExpressionException(eCoreInvalidOrderExpressionErrorCode errorCode, [Localizable(true)] string message) : base(message)
    {
        // The code is stored unchanged beside the message so callers can branch on it without
        // parsing localized text.
        ErrorCode = errorCode;
    }

    /// <summary>
    /// Creates an <see cref="CoreInvalidOrderExpressionException" />.
    /// </summary>
    /// <returns>
    /// The resulting <see cref="CoreInvalidOrderExpressionException" />.
    /// </returns>
    [LocalizationRequired(false), NotNull]
    public static CoreInvalidOrderExpressionException ExpectingCallUsingTwoOrThreeArguments()
    {
        // This reports the code named for two arguments although the message speaks of two or
        // three, so callers testing the code get the same value for either count.
        return new CoreInvalidOrderExpressionException(eCoreInvalidOrderExpressionErrorCode.ExpectingCallUsingTwoArguments, Resources.CoreErrorMessages.SetOrder_InvalidExpression_ExpectingCallUsingTwoOrThreeArguments);
    }

    /// <summary>
    /// Creates an <see cref="CoreInvalidOrderExpressionException" />.
    /// </summary>
    /// <returns>
    /// The resulting <see cref="CoreInvalidOrderExpressionException" />.
    /// </returns>
    [LocalizationRequired(false), NotNull]
    public static CoreInvalidOrderExpressionException ExpectingLambdaAsSecondArgumentOfCall()
    {
        return new CoreInvalidOrderExpressionException(eCoreInvalidOrderExpressionErrorCode.ExpectingLambdaAsSecondArgumentOfCall, Resources.CoreErrorMessages.SetOrder_InvalidExpression_ExpectingLambdaAsSecondArgumentOfCall);
    }

    /// <summary>
    /// Creates an <see cref="CoreInvalidOrderExpressionException" />.
    /// </summary>
    /// <returns>
    /// The resulting <see cref="CoreInvalidOrderExpressionException" />.
    /// </returns>
    [LocalizationRequired(false), NotNull]
    public static CoreInvalidOrderExpressionException ExpectingMemberExpressionAsBodyOfCall()
    {
        return new CoreInvalidOrderExpressionException(eCoreInvalidOrderExpressionErrorCode.ExpectingMemberExpressionAsBodyOfCall, Resources.CoreErrorMessages.SetOrder_InvalidExpression_ExpectingMemberExpressionAsBodyOfCall);
    }

    /// <summary>
    /// Creates an <see cref="CoreInvalidOrderExpressionException" />.
    /// </summary>
    /// <returns>
    /// The resulting <see cref="CoreInvalidOrderExpressionException" />.
    /// </returns>
    [LocalizationRequired(false), NotNull]
    public static CoreInvalidOrderExpressionException ExpectingPropertiesAsMembersOfMemberExpression()
    {
        // The message is fixed and localized and takes no arguments, which is why the factory
        // carries MustBeLocalized(false).
        return new CoreInvalidOrderExpressionException(eCoreInvalidOrderExpressionErrorCode.ExpectingPropertiesAsMembersOfMemberExpression, Resources.CoreErrorMessages.SetOrder_InvalidExpression_ExpectingPropertiesAsMembersOfMemberExpression);
    }

    /// <summary>
    /// Creates an <see cref="CoreInvalidOrderExpressionException" />.
    /// </summary>
    /// <returns>
    /// The resulting <see cref="CoreInvalidOrderExpressionException" />.
    /// </returns>
    [LocalizationRequired, NotNull]
    public static CoreInvalidOrderExpressionException MethodNotSupported(string methodName)
    {
        // The method name is formatted with the current culture; null gives an empty slot in the
        // message rather than an exception.
        return new CoreInvalidOrderExpressionException(eCoreInvalidOrderExpressionErrorCode.MethodNotSupported, string.Format(CultureInfo.CurrentCulture, Resources.CoreErrorMessages.SetOrder_InvalidExpression_MethodNotSupported_Format, methodName));
    }

    /// <summary>
    /// Creates an <see cref="CoreInvalidOrderExpressionException" />.
    /// </summary>
    /// <returns>
    /// The resulting <see cref="CoreInvalidOrderExpressionException" />.
    /// </returns>
    [LocalizationRequired(false), NotNull]
    public static CoreInvalidOrderExpressionException ExpectingCallExpression(ExpressionType expressionType)
    {
        // The expression type is an enum, so the message shows its member name, for example
        // "Lambda".
        return new CoreInvalidOrderExpressionException(eCoreInvalidOrderExpressionErrorCode.ExpectingCallExpression, string.Format(CultureInfo.CurrentCulture, Resources.CoreErrorMessages.SetOrder_InvalidExpression_ExpectingCallExpression_Format, expressionType));
    }
}
