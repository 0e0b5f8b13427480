using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Components
{
  /// <summary>
  /// Class CoreLoggingLevelFilter.
  /// Implements the <see cref="ICoreEditableLoggingLevelFilter" />
  /// </summary>
  /// <seealso cref="ICoreEditableLoggingLevelFilter" />
  public sealed class CoreLoggingLevelFilter : ICoreEditableLoggingLevelFilter
  {
    /// <summary>
    /// One entry per score (0..MaxScore); None means no explicit setting, which the getter treats
    /// as enabled.
    /// </summary>
    private readonly eCoreTriState[] _filter;
    /// <summary>
    /// Keyed by name and code together, so the same name with two codes gets two independent
    /// product filters.
    /// </summary>
    private readonly ConcurrentDictionary<(string ProductName, int ProductCode), CoreLoggingProductLevelFilter> _filterByProduct;
    internal ICoreLoggingScoreProvider ScoreProvider { get; }

    /// <summary>
    /// Shared with CoreLoggingProductLevelFilter so both filter kinds reset and fill their arrays
    /// the same way.
    /// </summary>
    internal static void SetAllFilters(eCoreTriState[] filter, eCoreTriState value)
    {
      var length = filter.Length;
      for (var i = 0; i < length; ++i)
        filter[i] = value;
    }

    /// <summary>
    /// Only disables scores of levels below the given one; scores at or above it keep their current
    /// state, so this does not re-enable anything.
    /// </summary>
    internal static void SetMinLevel(eCoreTriState[] filter, ICoreLoggingScoreProvider scoreProvider, eCoreLoggingLevel level)
    {
      var levelValue = (int)level;
      for (var i = 0; i < levelValue; ++i)
      {
        // The parameter is reused as the loop variable; its original value is already captured in
        // levelValue.
        level = (eCoreLoggingLevel)i;
        foreach (var score in scoreProvider.CalculateScores(level))
          filter[score] = eCoreTriState.False;
      }
    }

    internal static void SetMinPriority(eCoreTriState[] filter, ICoreLoggingScoreProvider scoreProvider, eCorePriority5 priority)
    {
      var priorityValue = (int)priority;
      // Starts at -2, which the loop takes as the lowest priority value; every priority from there
      // up to, but excluding, the given one is disabled.
      for (var i = -2; i < priorityValue; ++i)
      {
        priority = (eCorePriority5)i;
        foreach (var score in scoreProvider.CalculateScores(priority))
          filter[score] = eCoreTriState.False;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="CoreLoggingLevelFilter"/> is read only.
    /// Implements the <see cref="ICoreLoggingLevelFilter.IsReadOnly" />
    /// </summary>
    /// <value><see langword="true" /> if read only; otherwise, <see langword="false" />.</value>
    /// <value><see langword="false" />.</value>
    public bool IsReadOnly => false;

    /// <summary>
    /// Gets a value indicating whether the logging level is already enabled <see cref="ICoreLoggingLevelFilter.this[eCoreLoggingLevel, eCorePriority5]" />
    /// Sets a value that determines whether the logging is enabled for the specified level and priority.
    /// </summary>
    /// <returns>The flag that determines whether the logging is enabled for the specified level and priority.</returns>
    [IndexerName("IsEnabled")]
    public bool this[eCoreLoggingLevel level, eCorePriority5 priority]
    {
      get
      {
        // Level Off yields -1, which the getter reports as disabled without touching the array.
        var score = ScoreProvider.CalculateScore(level, priority);
        // A score still at None counts as enabled here, since this is the root filter with nothing
        // to fall back to.
        return score >= 0 && _filter[score] != eCoreTriState.False;
      }
      set
      {
        var score = ScoreProvider.CalculateScore(level, priority);
        // Setting a value for level Off is silently ignored because it has no slot.
        if (score >= 0)
          _filter[score] = value ? eCoreTriState.True : eCoreTriState.False;
      }
    }

    /// <summary>
    /// Sets a value that determines whether the logging is enabled for the specified level.
    /// Implements the <see cref="ICoreLoggingLevelFilter.this[eCoreLoggingLevel]" />
    /// </summary>
    [IndexerName("IsEnabled")]
    public bool this[eCoreLoggingLevel level]
    {
      set
      {
        // For Off the provider yields only -1, so the check below makes this a no-op.
        foreach (var score in ScoreProvider.CalculateScores(level))
        {
          if (score >= 0)
            _filter[score] = value ? eCoreTriState.True : eCoreTriState.False;
        }
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CoreLoggingLevelFilter"/> class.
    /// </summary>
    /// <param name="scoreProvider">The score provider.</param>
    /// <exception cref="ArgumentNullException"><paramref name="scoreProvider"/> == <see langword="null" />.</exception>
    public CoreLoggingLevelFilter(ICoreLoggingScoreProvider scoreProvider)
    {
      if (scoreProvider is null)
        throw new ArgumentNullException(nameof(scoreProvider));
      ScoreProvider = scoreProvider;
      var maxScore = ScoreProvider.MaxScore;
      // MaxScore is the highest index, so the array needs one more slot than it.
      _filter = new eCoreTriState[maxScore + 1];
      _filterByProduct = [];
      // Starts with every score at None, which the getter treats as enabled.
      ResetAll();
    }

    /// <summary>
    /// Tries to the get a product specific filter object. 
    /// <br />
    /// Implements the <see cref="ICoreLoggingLevelFilter.TryGetProductSpecificFilter(string, int, out ICoreLoggingLevelFilter)" />
    /// </summary>
    /// <param name="productName">The product name.</param>
    /// <param name="productCode">The product code.</param>
    /// <param name="filter">The product specific filter.</param>
    /// <returns>The flag that determines whether the product specific filter exists or not.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="productName"/> == <see langword="null" />.</exception>
    public bool TryGetProductSpecificFilter(string productName, int productCode, [MaybeNullWhen(false)] out ICoreLoggingLevelFilter filter)
    {
      if (productName is null)
        throw new ArgumentNullException(nameof(productName));
      // Always returns true because a missing product filter is created on demand.
      filter = GetProductSpecificFilter(productName, productCode);
      return true;
    }

    /// <summary>
    /// Gets the product specific filter which could be changed independently from the base filter.
    /// <br />
    /// Implements the <see cref="ICoreLoggingLevelFilter.GetProductSpecificFilter(string, int)" />
    /// </summary>
    /// <param name="productName">The product name.</param>
    /// <param name="productCode">The product code.</param>
    /// <returns>The product specific filter.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="productName"/> == <see langword="null" />.</exception>
    public ICoreEditableLoggingLevelFilter GetProductSpecificFilter(string productName, int productCode)
    {
      if (productName is null)
        throw new ArgumentNullException(nameof(productName));
      // GetOrAdd may run CreateFilter more than once under contention, but only one filter is
      // stored and returned for each key.
      return _filterByProduct.GetOrAdd((productName, productCode), CreateFilter);
    }

    /// <summary>
    /// Resets all filters, and uses filters defined in parent(s).
    /// Implements the <see cref="ICoreLoggingLevelFilter.ResetAll" />
    /// </summary>
    public void ResetAll()
    {
      SetAllFilters(_filter, eCoreTriState.UseDefault);
    }

    /// <summary>
    /// Enables all logging levels and priorities.
    /// Implements the <see cref="ICoreEditableLoggingLevelFilter.EnableAll" />
    /// </summary>
    public void EnableAll()
    {
      SetAllFilters(_filter, eCoreTriState.True);
    }

    /// <summary>
    /// Disables all logging levels and priorities.
    /// Implements the <see cref="ICoreEditableLoggingLevelFilter.DisableAll" />
    /// </summary>
    public void DisableAll()
    {
      SetAllFilters(_filter, eCoreTriState.False);
    }

    /// <summary>
    /// Sets the minimal logging level and disables all levels below this one.
    /// Implements the <see cref="ICoreEditableLoggingLevelFilter.SetMinLevel(eCoreLoggingLevel)" />
    /// </summary>
    /// <param name="level">The logging level.</param>
    public void SetMinLevel(eCoreLoggingLevel level)
    {
      SetMinLevel(_filter, ScoreProvider, level);
    }

    /// <summary>
    /// Sets the minimal logging priority and disables all priorities below this one.
    /// Implements the <see cref="ICoreEditableLoggingLevelFilter.SetMinPriority(eCorePriority5)" />
    /// </summary>
    /// <param name="priority">The logging priority.</param>
    public void SetMinPriority(eCorePriority5 priority)
    {
      SetMinPriority(_filter, ScoreProvider, priority);
    }

    /// <summary>
    /// The product key is unused; every product filter only needs the owner for its score provider
    /// and fallback.
    /// </summary>
    private CoreLoggingProductLevelFilter CreateFilter((string ProductName, int ProductCode) product)
    {
      return new CoreLoggingProductLevelFilter(this);
    }
  }
}
