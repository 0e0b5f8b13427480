/*
 * Turns a wildcard pattern into an anchored regular expression: * matches any run, ? one
 * character, # one digit; null passes through.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using quatelor.Framework.Models;


namespace quatelor.Framework.Components
{

	public sealed class CoreLikePatternToRegExPatternConverter
		:ICoreLikePatternToRegExPatternConverter
	{	// class CoreLikePatternToRegExPatternConverter

		[return: NotNullIfNotNull(nameof(pattern))]
		public string? ConvertLikePatternToRegExPattern(string? pattern)
		{	// ConvertLikePatternToRegExPattern

			if (pattern == null)
			{	// if
				return pattern;
			}	// if

			// Escaping first keeps other characters literal; e.g. a*b?# becomes a\*b\?\# and then
			// ^a.*b.\d$.
			CoreStringPattern regExPattern = new CoreStringPattern(Regex.Escape(pattern));
			regExPattern = regExPattern.Replace("\\*", ".*");
			regExPattern = regExPattern.Replace("\\?", ".");
			regExPattern = regExPattern.Replace("\\#", "\\d");
			// Anchors force a whole-string match.
			return $"^{regExPattern}$";
		}	// ConvertLikePatternToRegExPattern


	}

}
