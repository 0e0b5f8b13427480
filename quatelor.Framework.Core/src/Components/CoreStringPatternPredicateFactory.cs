/*
 * Turns a pattern string and a match mode into a string predicate. The All mode and a null pattern
 * map to shared singleton predicates, exact modes wrap the pattern directly, and regex modes use
 * it as a regular expression. Like and Glob modes first convert the pattern to a regular
 * expression with the injected converters and then reuse the regex predicates. Case-insensitive
 * regex variants all pass the same option set, while case-sensitive variants take only the
 * pattern. The explicit interface method forwards to the typed Create.
 */
using System;
using System.Text.RegularExpressions;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	public sealed class CoreStringPatternPredicateFactory : ICoreStringPatternPredicateFactory<CoreStringPatternPredicate>
	{
		// Fields

		private readonly ICoreLikePatternToRegExPatternConverter _likePatternConverter;
		private readonly ICoreGlobPatternToRegExPatternConverter _globPatternConverter;

		// Constructors

		public CoreStringPatternPredicateFactory(
			ICoreLikePatternToRegExPatternConverter likePatternConverter,
			ICoreGlobPatternToRegExPatternConverter globPatternConverter)
		{
			if (likePatternConverter == null) throw new ArgumentNullException(nameof(likePatternConverter));
			if (globPatternConverter == null) throw new ArgumentNullException(nameof(globPatternConverter));

			_likePatternConverter = likePatternConverter;
			_globPatternConverter = globPatternConverter;
		}

		// Methods

		public CoreStringPatternPredicate Create(
			string pattern,
			eCoreStringMatchMode mode)
		{
			// All is checked before the null test, so it matches everything even when the pattern
			// is null.
			if (mode == eCoreStringMatchMode.All)
				return CoreStringPatternPredicate.All.Instance;

			// A null pattern matches nothing for every mode except All.
			if (pattern == null)
				return CoreStringPatternPredicate.Nothing.Instance;

			switch (mode)
			{
				case eCoreStringMatchMode.Exact:
					return
						new CoreStringPatternPredicate.Exact(
							pattern: pattern);

				case eCoreStringMatchMode.ExactCaseSensitive:
					return
						new CoreStringPatternPredicate.ExactCaseSensitive(
							pattern: pattern);

				// IgnoreCase with CultureInvariant ignores case without depending on the current
				// culture. Singleline lets a dot also match newlines, and Compiled makes
				// construction slower in exchange for faster matching.
				case eCoreStringMatchMode.RegularExpressions:
					return
						new CoreStringPatternPredicate.RegularExpressions(
							pattern: pattern,
							options: RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

				case eCoreStringMatchMode.RegularExpressionsCaseSensitive:
					return
						new CoreStringPatternPredicate.RegularExpressionsCaseSensitive(
							pattern: pattern);

				// Like and Glob differ from the regex modes only in the conversion step. An
				// exception from a converter is not caught here and leaves Create unchanged.
				case eCoreStringMatchMode.Like:
					return
						new CoreStringPatternPredicate.RegularExpressions(
							pattern: _likePatternConverter.ConvertLikePatternToRegExPattern(pattern),
							options: RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

				case eCoreStringMatchMode.LikeCaseSensitive:
					return
						new CoreStringPatternPredicate.RegularExpressionsCaseSensitive(
							pattern: _likePatternConverter.ConvertLikePatternToRegExPattern(pattern));

				case eCoreStringMatchMode.Glob:
					return
						new CoreStringPatternPredicate.RegularExpressions(
							pattern: _globPatternConverter.ConvertGlobPatternToRegExPattern(pattern),
							options: RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

				case eCoreStringMatchMode.GlobCaseSensitive:
					return
						new CoreStringPatternPredicate.RegularExpressionsCaseSensitive(
							pattern: _globPatternConverter.ConvertGlobPatternToRegExPattern(pattern));
			}

			// Any mode value not handled above, including a value outside the enum, falls through
			// to None, which is a separate singleton from Nothing.
			return CoreStringPatternPredicate.None.Instance;
		}

		// Methods -> ICoreStringPatternPredicateFactory

		ICorePredicate<string> ICoreStringPatternPredicateFactory.Create(
			string pattern,
			eCoreStringMatchMode mode)
		{
			// Returning the concrete predicate through the base interface means callers of either
			// interface get the same result.
			return Create(pattern, mode);
		}
	}
}
