/*
 * Keeps a product's own enable/disable choices per score on top of a CoreLoggingLevelFilter owner.
 * Each slot is True, False or UseDefault, and reads fall through to the owner on UseDefault. Level
 * and priority map to slots through the owner's ScoreProvider, and the bulk setters reuse the
 * owner class's static helpers on this array.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Components
{
  internal sealed class CoreLoggingProductLevelFilter
    : ICoreEditableLoggingLevelFilter
  {
    private readonly CoreLoggingLevelFilter _owner;
    private readonly eCoreTriState[] _filter;

    public bool IsReadOnly => false;

    internal CoreLoggingProductLevelFilter(CoreLoggingLevelFilter owner)
    {
      _owner = owner;
      // Same length as the owner's array because both use the owner's ScoreProvider, so any score
      // valid there indexes here too.
      var maxScore = _owner.ScoreProvider.MaxScore;
      _filter = new eCoreTriState[maxScore + 1];
      // Every slot starts at UseDefault, so a new product filter answers exactly as the owner does
      // until something is set.
      ResetAll();
    }

    [IndexerName("IsEnabled")]
    public bool this[eCoreLoggingLevel level, eCorePriority5 priority]
    {
      get
      {
        var score = _owner.ScoreProvider.CalculateScore(level, priority);
        // CalculateScore gives -1 for level None, which is never enabled and never reaches the
        // owner.
        if (score < 0)
          return false;
        var state = _filter[score];
        if (state != eCoreTriState.UseDefault)
          return state == eCoreTriState.True;
        // The owner treats its own UseDefault as enabled, so a slot unset on both filters reads
        // true.
        return _owner[level, priority];
      }
      set
      {
        var score = _owner.ScoreProvider.CalculateScore(level, priority);
        if (score >= 0)
          _filter[score] = value ? eCoreTriState.True : eCoreTriState.False;
      }
    }

    public void ResetAll()
    {
      CoreLoggingLevelFilter.SetAllFilters(_filter, eCoreTriState.UseDefault);
    }

    public void EnableAll()
    {
      CoreLoggingLevelFilter.SetAllFilters(_filter, eCoreTriState.True);
    }

    public void DisableAll()
    {
      CoreLoggingLevelFilter.SetAllFilters(_filter, eCoreTriState.False);
    }

    public void SetMinLevel(eCoreLoggingLevel level)
    {
      CoreLoggingLevelFilter.SetMinLevel(_filter, _owner.ScoreProvider, level);
    }

    public void SetMinPriority(eCorePriority5 priority)
    {
      CoreLoggingLevelFilter.SetMinPriority(_filter, _owner.ScoreProvider, priority);
    }

    public bool TryGetProductSpecificFilter(string productName, int productCode, [MaybeNullWhen(false)]
      out ICoreLoggingLevelFilter filter)
    {
      // Lookups go to the owner, so a product filter asked for another product returns the owner's
      // per-product filter, not one nested under this one.
      return _owner.TryGetProductSpecificFilter(productName, productCode, out filter);
    }

    public ICoreEditableLoggingLevelFilter GetProductSpecificFilter(string productName, int productCode)
    {
      return _owner.GetProductSpecificFilter(productName, productCode);
    }
  }
}
