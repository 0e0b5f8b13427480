using System;
using System.Globalization;

namespace quatelor.Framework.Models;

/// <summary>Represents a Calendar Week value.</summary>
public readonly struct CoreCalendarWeek : IComparable<CoreCalendarWeek>, IEquatable<CoreCalendarWeek>
{
	/// <summary>Determines whether the specified object instances are considered equal.</summary>
	/// <param name="left">The first <see cref="CoreCalendarWeek"/> instance to compare.</param>
	/// <param name="right">The second <see cref="CoreCalendarWeek"/> instance to compare.</param>
	/// <returns><c>true</c> if obj1 and obj2 are considered equal; otherwise, <c>false</c>.</returns>
	public static bool operator ==(CoreCalendarWeek left, CoreCalendarWeek right) => left.Equals(right);
	/// <summary>Determines whether the specified object instances are considered equal.</summary>
	/// <param name="left">The first <see cref="CoreCalendarWeek"/> instance to compare.</param>
	/// <param name="right">The second <see cref="CoreCalendarWeek"/> instance to compare.</param>
	/// <returns><c>true</c> if obj1 and obj2 aren't considered equal; otherwise, <c>false</c>.</returns>
	public static bool operator !=(CoreCalendarWeek left, CoreCalendarWeek right) => !(left == right);
	/// <summary>Gets a value to indicate whether one <see cref="CoreCalendarWeek"/> instance is smaller than another.</summary>
	/// <param name="left">The first <see cref="CoreCalendarWeek"/> instance to compare.</param>
	/// <param name="right">The second <see cref="CoreCalendarWeek"/> instance to compare.</param>
	/// <returns><c>true</c> if obj1 is less than obj2; otherwise, <c>false</c>.</returns>
	public static bool operator <(CoreCalendarWeek left, CoreCalendarWeek right) => left.CompareTo(right) < 0;
	/// <summary>Gets a value to indicate whether one <see cref="CoreCalendarWeek"/> instance is smaller or equal than another.</summary>
	/// <param name="left">The first <see cref="CoreCalendarWeek"/> instance to compare.</param>
	/// <param name="right">The second <see cref="CoreCalendarWeek"/> instance to compare.</param>
	/// <returns><c>true</c> if obj1 is less than or equal to obj2; otherwise, <c>false</c>.</returns>
	public static bool operator <=(CoreCalendarWeek left, CoreCalendarWeek right) => left.CompareTo(right) <= 0;
	/// <summary>Gets a value to indicate whether one <see cref="CoreCalendarWeek"/> instance is greater than another.</summary>
	/// <param name="left">The first <see cref="CoreCalendarWeek"/> instance to compare.</param>
	/// <param name="right">The second <see cref="CoreCalendarWeek"/> instance to compare.</param>
	/// <returns><c>true</c> if obj1 is greater than obj2; otherwise, <c>false</c>.</returns>
	public static bool operator >(CoreCalendarWeek left, CoreCalendarWeek right) => left.CompareTo(right) > 0;
	/// <summary>Gets a value to indicate whether one <see cref="CoreCalendarWeek"/> instance is greater or equal than another.</summary>
	/// <param name="left">The first <see cref="CoreCalendarWeek"/> instance to compare.</param>
	/// <param name="right">The second <see cref="CoreCalendarWeek"/> instance to compare.</param>
	/// <returns><c>true</c> if obj1 is greater than or equal to obj2; otherwise, <c>false</c>.</returns>
	public static bool operator >=(CoreCalendarWeek left, CoreCalendarWeek right) => left.CompareTo(right) >= 0;
	/// <summary>Gets Year.</summary>
	public int Year { get; }
	/// <summary>Gets Week.</summary>
	public int Week { get; }
	/// <summary>Initialize a new instance of the <see cref="CoreCalendarWeek"/> structure.</summary>
	/// <param name="year">The year of the calendar week.</param>
	/// <param name="week">The week of the year of the calendar week.</param>
	public CoreCalendarWeek(int year, int week)
	{
		// Neither value is range-checked, so a week of 0 or 60 is stored as given.
		Year = year;
		Week = week;
	}
	/// <summary>Converts the information of this instance to a <c>string</c>.</summary>
	/// <returns>A string containing the content of this instance.</returns>
	public override string ToString() => string.Format(CultureInfo.CurrentCulture, "{0:0}-{1:00}", Year, Week);
	/// <summary>Gets the hash code of this instance.</summary>
	/// <returns>The hash code of this instance.</returns>
	public override int GetHashCode() => Year.GetHashCode() ^ Week.GetHashCode();
	/// <summary>Determines whether the specified object is equal to the current instance.</summary>
	/// <param name="obj">An object to compare with the current instance.</param>
	/// <returns><c>true</c> if obj is equal to the current instance, otherwise <c>false</c>.</returns>
	public override bool Equals(object? obj)
	{
		// Boxed values of any other type, and null, compare unequal.
		if (obj is CoreCalendarWeek other) return Equals(other);

		return false;
	}
	/// <summary>Determines whether the specified calendar week is equal to the current instance.</summary>
	/// <param name="other">A calendar week to compare with the current instance.</param>
	/// <returns><c>true</c> if other is equal to the current instance, otherwise <c>false</c>.</returns>
	public bool Equals(CoreCalendarWeek other) => Year == other.Year && Week == other.Week;
	/// <inheritdoc/>
	public int CompareTo(CoreCalendarWeek other)
	{
		// The year sorts first, so week 52 of one year sorts before week 1 of the next.
		var y = Year.CompareTo(other.Year);
		if (y is not 0) return y;

		return Week.CompareTo(other.Week);
	}
}
