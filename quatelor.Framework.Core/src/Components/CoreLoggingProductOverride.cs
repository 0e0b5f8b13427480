/*
 * Shows a CoreLoggingProduct under another product code or name while sharing its event registry.
 * Registration and lookup go to the base product. Each single event returned is passed through the
 * event's Override so it reports this object's name and code, while the Events list and
 * RegisterMissingEvents counts come from the base unchanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
  internal sealed class CoreLoggingProductOverride(CoreLoggingProduct baseProduct, int? productCode, string? productName)
    : ICoreLoggingProduct
  {
    /// <summary>
    /// A null argument keeps the base product's value; both values are fixed at construction.
    /// </summary>
    public int ProductCode { get; } = productCode ?? baseProduct.ProductCode;
    public string ProductName { get; } = productName ?? baseProduct.ProductName;
    public bool IsEnabled => baseProduct.IsEnabled;
    public ICoreLoggingContext LoggingContext => baseProduct.LoggingContext;
    /// <summary>
    /// These are the base product's own events, so they carry its name and code, unlike events from
    /// RegisterEvent or TryGetEvent.
    /// </summary>
    public IReadOnlyList<ICoreLoggingEvent> Events => baseProduct.Events;

    public ICoreLoggingEvent RegisterEvent(string eventName, eCoreLoggingLevel level, NCObject argumentSeparator = null, int? eventCode = null, eCorePriority5? priority = null, Uri? eventLink = null, bool? isEnabled = null, bool throwErrorIfDuplicateAndDifferent = true)
    {
      // The event is stored in the base product's maps, so it is shared with the base and every
      // override of it; only the returned view is relabelled.
      return Override(baseProduct.RegisterEvent(eventName, level, argumentSeparator, eventCode, priority, eventLink, isEnabled, throwErrorIfDuplicateAndDifferent));
    }

    public ICoreLoggingEvent RegisterEvent(CoreLoggingEventOptions options, bool throwErrorIfDuplicateAndDifferent = true)
    {
      return Override(baseProduct.RegisterEvent(options, throwErrorIfDuplicateAndDifferent));
    }

    public int RegisterMissingEvents<TEntry>(IEnumerable<TEntry> entries, Func<TEntry, string?> eventName, Func<TEntry, eCoreLoggingLevel> level, NCObject argumentSeparator = null, Func<TEntry, int>? eventCode = null, Func<TEntry, eCorePriority5>? priority = null, Func<TEntry, Uri?>? eventLink = null, Func<TEntry, bool>? isEnabled = null)
    {
      return baseProduct.RegisterMissingEvents(entries, eventName, level, argumentSeparator, eventCode, priority, eventLink, isEnabled);
    }

    public int RegisterMissingEvents<TEntry>(IEnumerable<TEntry> entries, Func<TEntry, CoreLoggingEventOptions> options)
    {
      return baseProduct.RegisterMissingEvents(entries, options);
    }

    public bool TryGetEvent(int eventCode, [MaybeNullWhen(false)] out ICoreLoggingEvent loggingEvent)
    {
      // On a miss the base's out value is passed through and no wrapping happens.
      if (!baseProduct.TryGetEvent(eventCode, out loggingEvent))
        return false;
      loggingEvent = Override(loggingEvent);
      return true;
    }

    public bool TryGetEvent(string eventName, [MaybeNullWhen(false)] out ICoreLoggingEvent loggingEvent)
    {
      if (!baseProduct.TryGetEvent(eventName, out loggingEvent))
        return false;
      loggingEvent = Override(loggingEvent);
      return true;
    }

    public ICoreLoggingProduct Override(NCObject argumentSeparator = null, int? productCode = null, string? productName = null)
    {
      // The new override is built from the base product, so overrides never nest, and missing
      // arguments take this object's values. Example: this is code 7, name A over a base with code
      // 1, name B; Override(productName: "C") calls the base with 7 and C. Asking for 1 and B
      // returns the base itself, since nothing differs from it.
      return productCode.HasValue && productCode.Value != ProductCode || productName is not null && productName != ProductName
        ? baseProduct.Override(argumentSeparator, productCode: productCode ?? ProductCode, productName: productName ?? ProductName)
        : this;
    }

    private ICoreLoggingEvent Override(ICoreLoggingEvent loggingEvent)
    {
      return loggingEvent.Override(OverrideLoggingEvent);
    }

    private void OverrideLoggingEvent(ICoreLoggingEventParametersOverride parametersOverride)
    {
      // This callback sets only the product name and code on the event's override.
      parametersOverride.ProductName(ProductName).ProductCode(ProductCode);
    }
  }
}
