using System;
using System.Globalization;
using System.IO;
using System.Text;
using JetBrains.Annotations;
using quatelor.Framework.Resources;

// ReSharper disable once CheckNamespace

namespace quatelor.Framework.Exceptions;

/// <summary>
/// This exception is thrown if a certain operating system process failed.
/// </summary>
public class CoreProcessException : Exception
{
    [NotNull]
    private static string FormatMessage([CanBeNull] string message, [CanBeNull] string processName, [CanBeNull] int? processId, [NotNull] string fileName, [NotNull] string arguments, int exitCode)
    {
        // The name is chosen in this order: process name, then id, then the bare file name.
        var targetName = GetProcessIdentification(processName, processId, fileName);

        // The file name and arguments are joined with a single space. For example "tool.exe" with
        // "-v" gives "tool.exe -v", and blank arguments give the file name alone.
        var commandLine = string.IsNullOrWhiteSpace(arguments) ? fileName : (fileName + " " + arguments).TrimStart();

        // The null-conditional guards against a null fileName when the arguments are blank.
        commandLine = commandLine?.Trim();

        var builder = new StringBuilder();

        // One of four formats is picked depending on whether a command line and a target name
        // exist. Every format takes the exit code as its first argument.
        if (string.IsNullOrWhiteSpace(commandLine))
        {
            if (targetName is null)
            {
                builder.AppendFormat(CultureInfo.CurrentCulture, CoreErrorMessages.ProcessFault1_Format, exitCode);
            }
            else
            {
                builder.AppendFormat(CultureInfo.CurrentCulture, CoreErrorMessages.ProcessFault2_Format, exitCode, targetName);
            }
        }
        else if (targetName is null)
        {
            builder.AppendFormat(CultureInfo.CurrentCulture, CoreErrorMessages.ProcessFault3_Format, exitCode, commandLine);
        }
        else
        {
            builder.AppendFormat(CultureInfo.CurrentCulture, CoreErrorMessages.ProcessFault4_Format, exitCode, commandLine, targetName);
        }

        // Extra text goes on its own line after the standard text, and whitespace-only text is
        // dropped.
        if (string.IsNullOrWhiteSpace(message) == false)
        {
            builder.AppendLine();

            builder.Append(message);
        }

        return builder.ToString();
    }

    [CanBeNull, Pure]
    private static string GetProcessIdentification(string processName, int? processId, string fileName)
    {
        if (string.IsNullOrWhiteSpace(processName) == false)
        {
            return processName;
        }

        if (processId.HasValue)
        {
            // The id is written with the invariant culture, so 1234 is always "1234", with no
            // group separators.
            return processId.Value.ToString("0", CultureInfo.InvariantCulture);
        }

        if (string.IsNullOrWhiteSpace(fileName))
        {
            return null;
        }

        var onlyFile = Path.GetFileName(fileName);
        // If the path ends in a separator, GetFileName returns an empty string, so the full path
        // is used instead.
        return string.IsNullOrWhiteSpace(onlyFile)
            ? fileName
            : onlyFile;
    }

    /// <summary>
    /// Gets the name of the process start file.
    /// </summary>
    [NotNull]
    public string FileName { get; }

    /// <summary>
    /// Gets the start arguments of the process.
    /// </summary>
    [CanBeNull]
    public string Arguments { get; }

    /// <summary>
    /// Gets the failed process' exit code.
    /// </summary>
    public int ExitCode { get; }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="fileName">
    /// The name of the process start file.
    /// </param>
    /// <param name="arguments">
    /// The start arguments of the process.
    /// </param>
    /// <param name="exitCode">
    /// The failed process' exit code.
    /// </param>
    /// <param name="innerException">
    /// An optional inner exception.
    /// </param>
    /// <param name="context">
    /// An optional error context.
    /// </param>
    /// <param name="processName">
    /// The read or suggested process name.
    /// </param>
    /// <param name="processId">
    /// The optional process id.
    /// </param>
    /// <param name="message">
    /// An optional additional error message.
    /// </param>
    public CoreProcessException([NotNull] string fileName, [CanBeNull] string arguments, int exitCode, [CanBeNull] Exception innerException = null, NCObject context = null, [CanBeNull] string processName = null, [CanBeNull] int? processId = null, [CanBeNull] string message = null) : base(FormatMessage(message, processName, processId, fileName, arguments, exitCode), innerException)
    {
        FileName = fileName;
        Arguments = arguments;
        ExitCode = exitCode;
    }
}
