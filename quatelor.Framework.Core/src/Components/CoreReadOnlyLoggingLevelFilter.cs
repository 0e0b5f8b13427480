using System;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Attributes;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Components;

/// <i><b>CORE</b> logging level filter</i> object implementing <see cref="ICoreLoggingLevelFilter" />.
public class CoreReadOnlyLoggingLevelFilter : ICoreLoggingLevelFilter
{
  private readonly ICoreLoggingLevelFilter? _baseFilter;
  private readonly ICoreLoggingScoreProvider? _scoreProvider;
  /// <summary>
  /// Lookup table indexed by score. It is non-null only when there is no base filter.
  /// </summary>
  private readonly bool[]? _readOnlyFilter;

  /// <inheritdoc />
  public bool IsReadOnly => _baseFilter == null || _baseFilter.IsReadOnly;

  /// <inheritdoc />
  public bool this[eCoreLoggingLevel level, eCorePriority5 priority]
  {
    get
    {
      // A wrapped filter is queried live, so changes to it remain visible. IsReadOnly also
      // reflects the base filter's own setting.
      if (_baseFilter != null) return _baseFilter[level, priority];

      var score = _scoreProvider!.CalculateScore(level, priority);
      // The score is used as an array index. A score above the provider's MaxScore at construction
      // time would throw IndexOutOfRangeException.
      return _readOnlyFilter![score];
    }
  }

  /// <summary>
  /// Creates a new <see cref="CoreReadOnlyLoggingLevelFilter" /> instance.
  /// </summary>
  /// <param name="baseFilter">
  /// The base <i><b>CORE</b> logging level</i> filter.
  /// </param>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="baseFilter" /> is <c>null</c>.
  /// </exception>
  public CoreReadOnlyLoggingLevelFilter(ICoreLoggingLevelFilter baseFilter)
  {
    if (baseFilter == null) throw new ArgumentNullException(nameof(baseFilter));

    _baseFilter = baseFilter;
    _scoreProvider = null;
    _readOnlyFilter = null;
  }

  /// <summary>
  /// Creates a new <see cref="CoreReadOnlyLoggingLevelFilter" /> instance.
  /// </summary>
  /// <param name="scoreProvider">
  /// The <i><b>CORE</b> logging</i> score provider.
  /// </param>
  /// <param name="isEnabledCallback">
  /// An optional callback to determine whether a <i><b>CORE</b> logging level</i>/<i>priority</i> combination is
  /// enabled or not. If not supplied, all score values are considered enabled.
  /// </param>
  /// <exception cref="ArgumentNullException">
  /// <paramref name="scoreProvider" /> is <c>null</c>.
  /// </exception>
  [CoreIOCConstructorAttribute]
  public CoreReadOnlyLoggingLevelFilter(ICoreLoggingScoreProvider scoreProvider,
    Func<eCoreLoggingLevel, eCorePriority5, bool>? isEnabledCallback = null)
  {
    if (scoreProvider == null) throw new ArgumentNullException(nameof(scoreProvider));

    // calculate once for better performance; this look-up table will be over-sized
    var maxScore = scoreProvider.MaxScore;
    // The table has MaxScore + 1 entries so that scores 0 through MaxScore are all valid indices.
    // The callback runs once per score at construction and is never called again.
    var readOnlyFilter = new bool[maxScore + 1];
    if (isEnabledCallback != null)
    {
      for (var i = 0; i <= maxScore; i++)
      {
        var scoreSplit = scoreProvider.SplitScore(i);
        var (isEnabledCallbackLevel, isEnabledCallbackPriority) = scoreSplit;
        readOnlyFilter[i] = isEnabledCallback(isEnabledCallbackLevel, isEnabledCallbackPriority);
      }
    }
    else
    {
      for (var i = 0; i <= maxScore; i++) readOnlyFilter[i] = true;
    }

    _baseFilter = null;
    _scoreProvider = scoreProvider;
    _readOnlyFilter = readOnlyFilter;
  }

  /// <inheritdoc />
  public bool TryGetProductSpecificFilter(
    string productName,
    int productCode,
    [MaybeNullWhen(false)] out ICoreLoggingLevelFilter filter)
  {
    // This filter never supplies a product-specific variant.
    filter = null;
    return false;
  }

  bool ICoreLoggingLevelFilter.this[eCoreLoggingLevel level, eCorePriority5 priority] => this[level, priority];
}
