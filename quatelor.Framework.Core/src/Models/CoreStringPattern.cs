/*
 * Immutable wrapper around a string; each Replace leaves the held value untouched and returns a
 * new pattern built from the replaced text.
 */
using System;
using System.Text.RegularExpressions;

namespace quatelor.Framework.Models;

internal readonly struct CoreStringPattern
{
  private readonly string _value;

  internal CoreStringPattern(string value)
  {
    _value = value;
  }

  public override string ToString() => _value;

  /// <summary>
  /// Ordinal matching compares exact characters, so "A" is not replaced when oldValue is "a".
  /// </summary>
  internal CoreStringPattern Replace(string oldValue, string newValue) => new(_value.Replace(oldValue, newValue, StringComparison.Ordinal));

  internal CoreStringPattern Replace(Regex condition, string newValue) => new(condition.Replace(_value, newValue));
}
