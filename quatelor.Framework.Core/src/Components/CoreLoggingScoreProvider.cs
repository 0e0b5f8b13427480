using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Components
{
  /// <summary>
  /// Class CoreLoggingScoreProvider.
  /// Implements the <see cref="ICoreLoggingScoreProvider" />
  /// </summary>
  /// <seealso cref="ICoreLoggingScoreProvider" />
  public sealed class CoreLoggingScoreProvider : ICoreLoggingScoreProvider
  {
    private static readonly int _loggingLevelOffset;
    private static readonly int _loggingLevelCount;
    private static readonly int _priorityOffset;
    private static readonly int _priorityCount;

    static CoreLoggingScoreProvider()
    {
      // Off is excluded from the range because it has no score; it maps to -1 instead.
      GetEnumRange<eCoreLoggingLevel>(out var level, out var levelMax, x => x != eCoreLoggingLevel.None);
      // Offsets shift the lowest enum value to index 0; for priorities that start at -2 the offset
      // is 2.
      _loggingLevelOffset = -level;
      _loggingLevelCount = levelMax - level + 1;
      GetEnumRange<eCorePriority5>(out var priority, out var priorityMax);
      _priorityOffset = -priority;
      _priorityCount = priorityMax - priority + 1;
    }

    private static void GetEnumRange<TEnum>(out int minValue, out int maxValue, Func<TEnum, bool>? predicate = null)
      where TEnum : struct, Enum
    {
      var isInitial = true;
      minValue = maxValue = 0;
      // Unsafe.As reads the enum as int, which assumes the enums have a 4-byte underlying type.
      foreach (var(enumValue, intValue) in Enum.GetValues<TEnum>().Select(x => (Value: x, IntValue: Unsafe.As<TEnum, int>(ref x))))
      {
        if (predicate is null || predicate(enumValue))
        {
          if (isInitial)
          {
            minValue = maxValue = intValue;
            isInitial = false;
          }
          else if (intValue < minValue)
            minValue = intValue;
          else if (intValue > maxValue)
            maxValue = intValue;
        }
      }
      // An enum with no selected values would give an empty score range, so this fails at type
      // initialisation.
      if (isInitial)
        throw new CoreInvalidOperationException(typeof(CoreLoggingScoreProvider), nameof(GetEnumRange));
    }

    /// <summary>
    /// Gets the maximal possible score value (attention, a score for each log event is used).
    /// Implements the <see cref="ICoreLoggingScoreProvider.MaxScore" />
    /// </summary>
    public int MaxScore => _loggingLevelCount * _priorityCount - 1;

    /// <summary>
    /// Calculates the score for the specified level and priority.
    /// Implements the <see cref="ICoreLoggingScoreProvider.CalculateScore(eCoreLoggingLevel, eCorePriority5)" />
    /// </summary>
    /// <param name="level">The logging level.</param>
    /// <param name="priority">The logging priority.</param>
    /// <returns>The score.</returns>
    public int CalculateScore(eCoreLoggingLevel level, eCorePriority5 priority)
    {
      // Level-major layout: score = levelIndex * priorityCount + priorityIndex, e.g. level index 2
      // and priority index 3 with 5 priorities gives 13.
      return level == eCoreLoggingLevel.None ? -1 : ((int)level + _loggingLevelOffset) * _priorityCount + (int)priority + _priorityOffset;
    }

    /// <summary>
    /// Splits the specified score back to the logging level and priority.
    /// Implements the <see cref="ICoreLoggingScoreProvider.SplitScore(int)" />
    /// </summary>
    /// <param name="score">The score.</param>
    /// <returns>The logging level and priority.</returns>
    public (eCoreLoggingLevel level, eCorePriority5 priority) SplitScore(int score)
    {
      // Negative scores, as produced for Off, map back to Off with no priority.
      if (score < 0)
        return (eCoreLoggingLevel.None, eCorePriority5.Regular);
      // Inverse of CalculateScore: 13 with 5 priorities gives priority index 3 and level index 2.
      var priority = score % _priorityCount;
      score -= priority;
      var level = score / _priorityCount - _loggingLevelOffset;
      return ((eCoreLoggingLevel)level, (eCorePriority5)(priority - _priorityOffset));
    }

    /// <summary>
    /// Gets the list of all scores affected by the level changing.
    /// Implements the <see cref="ICoreLoggingScoreProvider.CalculateScores(eCoreLoggingLevel)" />
    /// </summary>
    /// <param name="level">The logging level.</param>
    /// <returns>All scores.</returns>
    public IEnumerable<int> CalculateScores(eCoreLoggingLevel level)
    {
      return level == eCoreLoggingLevel.None
          ? [-1]
          : Enumerable.Range(((int)level + _loggingLevelOffset) * _priorityCount, _priorityCount);
    }

    /// <summary>
    /// Gets the list of all scores affected by the priority changing.
    /// Implements the <see cref="ICoreLoggingScoreProvider.CalculateScores(eCorePriority5)" />
    /// </summary>
    /// <param name="priority">The logging priority.</param>
    /// <returns>All scores.</returns>
    public IEnumerable<int> CalculateScores(eCorePriority5 priority)
    {
      // Same priority in every level, so the scores step by priorityCount, e.g. index 3 gives 3,
      // 8, 13, and so on.
      var priorityValue = (int)priority + _priorityOffset;
      for (var index = 0; index < _loggingLevelCount; ++index)
      {
        var score = index * _priorityCount + priorityValue;
        yield return score;
      }
    }
  }
}
