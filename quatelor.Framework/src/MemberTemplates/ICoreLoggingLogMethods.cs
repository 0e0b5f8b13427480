/*
 * Declares Log overloads built from an optional message, an optional exception, an optional array
 * of byte arrays as data and trailing params string tags, plus a parameterless Log. The interface
 * inherits WithProperty methods, which return ICoreLoggingLogMethods again, so property calls can
 * chain straight into a Log call.
 */
using System;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreLoggingLogMethods : ICoreLoggingWithPropertyMethods {
        /// <summary>
        /// Where a message is passed together with an exception, the message is declared
        /// non-nullable.
        /// </summary>
        void Log(string message, Exception? exception);
        void Log(string message, Exception? exception, byte[][]? data);
        void Log(string message, Exception? exception, byte[][]? data, params string[] tags);
        void Log(string message, Exception? exception, params string[] tags);
        void Log(Exception? exception);
        void Log(Exception? exception, byte[][]? data);
        void Log(Exception? exception, byte[][]? data, params string[] tags);
        void Log(Exception? exception, params string[] tags);
        void Log(string? message);
        void Log(string? message, byte[][]? data);
        void Log(string? message, byte[][]? data, params string[] tags);
        void Log(string? message, params string[] tags);
        void Log();
    }
}
