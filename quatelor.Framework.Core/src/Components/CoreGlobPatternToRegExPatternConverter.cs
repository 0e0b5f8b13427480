/*
 * Turns a glob pattern into an anchored regular-expression pattern. The whole glob is
 * regex-escaped first, so every character matches literally. A fixed, ordered list of
 * substitutions then turns the escaped glob characters back into regex syntax. The list is built
 * and escaped once, in the static constructor, and only read after that, so one instance can serve
 * any number of conversions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Pattern converter, which convert a glob pattern to a RegEx pattern.
    /// </summary>
    public sealed partial class CoreGlobPatternToRegExPatternConverter : ICoreGlobPatternToRegExPatternConverter
    {
        #region Constants

        /// <summary>
        /// Options for the generated comma regex, which is the only regex built from them here.
        /// </summary>
        private const RegexOptions RegExOptions = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant;
        /// <summary>
        /// Matches a comma that follows an opening brace with no other opening brace in between.
        /// The comma can be seen because the escaped text still contains the brace, as "\{".
        /// </summary>
        private const string ReplaceCommaInGroupPattern = @"(?<=\{[^\{]*?)(,)";

        #endregion
        #region Static Get

        /// <summary>
        /// Each entry holds either a literal comparand or a compiled regex, plus the text that
        /// replaces it. The entries are applied in array order.
        /// </summary>
        private static readonly (string? Comparand, Regex? Pattern, string ReplaceWith)[] Substitutions;

        #endregion
        #region Static Initialization-Constructors

        static CoreGlobPatternToRegExPatternConverter()
        {
            // Comparands are escaped the same way as the input, so "*" is looked for as "\*", the
            // form it takes once the whole pattern has been escaped.
            Substitutions = GetSubstitutions().Select(x => x with { Comparand = x.Comparand is not null ? Regex.Escape(x.Comparand) : null }).ToArray();
        }

        #endregion
        #region Static Methods

        private static IEnumerable<(string? Comparand, Regex? Pattern, string ReplaceWith)> GetSubstitutions()
        {
            // Runs first, while the braces are still escaped, so "{a,b}" becomes "{a|b}" before
            // the braces turn into "(" and ")".
            yield return (null, CreateReplaceCommandInGroupRegEx(), "|");
            yield return ("[", null, "[");
            yield return ("]", null, "]");
            yield return ("{", null, "(");
            yield return ("}", null, ")");
            yield return ("?", null, @"[^/]");
            yield return ("**/", null, @"(?:[^/]*?/)*?");
            yield return ("*", null, @"[^/]*");
        }

        [return: NotNullIfNotNull(nameof(pattern))]
        public string? ConvertGlobPatternToRegExPattern(string? pattern)
        {
            if (pattern is null)
            {
                return null;
            }

            var sb = new CoreStringPattern(Regex.Escape(pattern));

            foreach ((string? comparand, Regex? regexPattern, string replaceWith) in Substitutions)
            {
                if (regexPattern is not null)
                {
                    sb = sb.Replace(regexPattern, replaceWith);
                }
                if (comparand is not null)
                {
                    sb = sb.Replace(comparand, replaceWith);
                }
            }

            // The anchors make the regex match the whole path and not just a substring of it.
            return $"^{sb}$";
        }

        [GeneratedRegex(ReplaceCommaInGroupPattern, RegExOptions)]
        private static partial Regex CreateReplaceCommandInGroupRegEx();

        #endregion
    }
}
