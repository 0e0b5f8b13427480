/*
 * Records where a log call came from and turns it into readable text. The values come either from
 * a stack trace or from an explicit type, member, file and line. The stack-trace constructor reads
 * only the top frame, builds a namespace-qualified type name and treats a line number of 0 as
 * absent. CreateTextReader prefers the full trace text, then the frame text, and composes the
 * explicit fields only when both are blank.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;

namespace quatelor.Framework.Models
{
    internal sealed class CoreLoggingCallerInfo : ICoreLoggingCallerInfo
    {
        private readonly int? _fileLineNumber;

        public StackTrace? StackTrace { get; }

        public StackFrame? StackFrame { get; }


        public string? TypeName { get; }

        public string? MemberName { get; }

        public string? FilePath { get; }

        public int? FileLineNumber => _fileLineNumber;


        [RequiresUnreferencedCode("Calls System.Diagnostics.StackFrame.GetMethod()")]
        public CoreLoggingCallerInfo(StackTrace stackTrace)
        {
            if (stackTrace == null) throw new ArgumentNullException(nameof(stackTrace));

            StackTrace = stackTrace;

            // An empty trace leaves every caller field null but keeps the trace itself, so
            // CreateTextReader can still try its text.
            if (stackTrace.FrameCount == 0)
            {
                StackFrame = null;

                TypeName = null;

                MemberName = null;

                FilePath = null;

                _fileLineNumber = null;

                return;
            }

            StackFrame stackFrame = stackTrace.GetFrame(0)!;

            StackFrame = stackFrame;

            System.Reflection.MethodBase? methodBase = stackFrame?.GetMethod();

            Type? type = methodBase?.DeclaringType;

            // A type with no namespace gets just its name; otherwise namespace "Ns" and type "Foo"
            // give "Ns.Foo".
            TypeName = type == null ? null : string.IsNullOrWhiteSpace(type.Namespace) ? type.Name : $"{type.Namespace}.{type.Name}";

            MemberName = methodBase?.Name;

            FilePath = stackFrame?.GetFileName();

            int? fileLineNumber = stackFrame?.GetFileLineNumber();

            // StackFrame reports 0 when line information is unavailable, so 0 is stored as null
            // rather than as a real line.
            _fileLineNumber = fileLineNumber == 0 ? default : fileLineNumber;
        }

        public CoreLoggingCallerInfo(string? typeName, string? memberName, string? filePath, int? fileLineNumber)
        {
            TypeName = typeName;

            MemberName = memberName;

            FilePath = filePath;

            _fileLineNumber = fileLineNumber;
        }

        public TextReader? CreateTextReader(CultureInfo cultureInfo)
        {
            if (cultureInfo == null) throw new ArgumentNullException(nameof(cultureInfo));

            string? info = StackTrace?.ToString();

            if (!string.IsNullOrWhiteSpace(info)) return new StringReader(info);

            info = StackFrame?.ToString();

            if (!string.IsNullOrWhiteSpace(info)) return new StringReader(info);

            // Fallback layout: type and member joined with a dot on the first line, then the file
            // path on a new line with the line number in parentheses, e.g. "Ns.Foo.Bar" then "a.cs
            // (12)". Null is returned when no field has text.
            System.Text.StringBuilder buffer = new();

            info = TypeName;

            if (!string.IsNullOrWhiteSpace(info)) buffer.Append(info);


            info = MemberName;

            if (!string.IsNullOrWhiteSpace(info))
            {
                if (buffer.Length > 0) buffer.Append('.');

                buffer.Append(info);
            }

            info = FilePath;

            if (!string.IsNullOrWhiteSpace(info))
            {
                if (buffer.Length > 0) buffer.AppendLine();

                buffer.Append(info);

                int? lineNumber = FileLineNumber;

                if (lineNumber.HasValue)
                {
                    buffer.Append(" (");

                    buffer.Append(lineNumber.Value.ToString("0", cultureInfo));

                    buffer.Append(')');
                }
            }

            return buffer.Length == 0 ? null : new StringReader(buffer.ToString());
        }
    }
}
