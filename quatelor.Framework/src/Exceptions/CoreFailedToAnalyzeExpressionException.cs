using System;
using System.Globalization;

using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class defines the exception which is thrown when expression cannot be analyzed by expression visitor.
    /// </summary>
    /// <seealso cref="CoreArgumentException"/>
    public class CoreFailedToAnalyzeExpressionException : CoreArgumentException
    {
        /// <summary>
        /// Blank names select the generic text. The name is still passed as the ArgumentException
        /// parameter name even when it was left out of the message.
        /// </summary>
        private static string FormatMessage(string parameterName)
        {
            // White-space names count as missing, just like null ones.
            return string.IsNullOrWhiteSpace(parameterName)
                ? CoreErrorMessages.FailedToAnalyzeExpression
                : string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.FailedToAnalyzeExpression_Format, parameterName);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreFailedToAnalyzeExpressionException"/>.
        /// </summary>
        /// <param name="parameterName">
        ///     The name of parameter passed to Linq expression.
        /// </param>
        public CoreFailedToAnalyzeExpressionException(string parameterName)
            : base(parameterName, FormatMessage(parameterName))
        {
        }
 
        /// <summary>
        /// Creates a new instance of the <see cref="CoreFailedToAnalyzeExpressionException"/>.
        /// </summary>
        /// <param name="parameterName">
        ///     The name of parameter passed to Linq expression.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreFailedToAnalyzeExpressionException(string parameterName, Exception innerException)
            : base(parameterName, FormatMessage(parameterName), innerException)
        {
        }
 
        /// <summary>
        /// Creates a new instance of the <see cref="CoreFailedToAnalyzeExpressionException"/>.
        /// </summary>
        public CoreFailedToAnalyzeExpressionException()
            : base(null, FormatMessage(null))
        {
        }
 
        /// <summary>
        /// Creates a new instance of the <see cref="CoreFailedToAnalyzeExpressionException"/>.
        /// </summary>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreFailedToAnalyzeExpressionException(Exception innerException)
            : base(null, FormatMessage(null), innerException)
        {
        }
    }
}
