/*
 * Implements string predicates as nested subclasses of one abstract base: fixed-answer singletons,
 * an exact comparer match and a regular-expression match. The plain variants ignore case, and
 * their CaseSensitive subclasses do not. Callers hold the base type and call IsMatch, while the
 * untyped interface member routes objects into the same check.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace quatelor.Framework.Models;

public abstract class CoreStringPatternPredicate : ICorePredicate<string>, ICorePredicate
{
  internal sealed class All : CoreStringPatternPredicate
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly CoreStringPatternPredicate Instance = new All();
    public override bool IsMatch(string? value) => true;
  }

  internal sealed class None : CoreStringPatternPredicate
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly CoreStringPatternPredicate Instance = new None();
    public override bool IsMatch(string? value) => false;
  }

  /// <summary>
  /// Matches only a null value; an empty string does not match.
  /// </summary>
  internal sealed class Nothing : CoreStringPatternPredicate
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly CoreStringPatternPredicate Instance = new Nothing();
    public override bool IsMatch(string? value) => value == null;
  }

  internal class Exact : CoreStringPatternPredicate
  {
    private readonly string _pattern;
    private readonly StringComparer _stringComparer;

    internal Exact(string pattern, StringComparer?
      stringComparer = null)
    {
      _pattern = pattern ?? throw new ArgumentNullException(nameof(pattern));
      // With no comparer given, the default is OrdinalIgnoreCase, so pattern "abc" matches "ABC";
      // a null value never equals the non-null pattern, so it never matches.
      _stringComparer = stringComparer ?? StringComparer.OrdinalIgnoreCase;
    }

    public override bool IsMatch(string? value) => _stringComparer.Equals(_pattern, value);
  }

  internal sealed class ExactCaseSensitive : Exact
  {
    internal ExactCaseSensitive(string pattern) : base(pattern, StringComparer.Ordinal) {}
  }

  internal class RegularExpressions : CoreStringPatternPredicate
  {
    /// <summary>
    /// Every flag here except IgnoreCase is repeated by the case-sensitive subclass, so the two
    /// differ only in case handling.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected const RegexOptions DefaultOptions = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant;
    private readonly Regex _regEx;

    internal RegularExpressions(string pattern, RegexOptions options = DefaultOptions)
    {
      if (pattern == null) {
        throw new ArgumentNullException(nameof(pattern));
      }

      _regEx = new Regex(pattern, options);
    }

    /// <summary>
    /// Null is rejected before the call because Regex.IsMatch throws on a null input.
    /// </summary>
    public override bool IsMatch(string? value) => value != null && _regEx.IsMatch(value);
  }

  internal class RegularExpressionsCaseSensitive : RegularExpressions
  {
    internal RegularExpressionsCaseSensitive(string pattern) : base(pattern, RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant) {}
  }

  /// <summary>
  /// The private constructor means only the nested classes can derive from this base.
  /// </summary>
  private CoreStringPatternPredicate() {}

  public abstract bool IsMatch(string? value);

  /// <summary>
  /// A null object is passed on as null so Nothing and All can match it; any non-string object
  /// yields false without reaching the typed IsMatch.
  /// </summary>
  bool ICorePredicate.IsMatch(object? value) => value == null ? IsMatch(null) : value is string valueAsString && IsMatch(valueAsString);
}
