/*
 * Describes one sort key: a property given either as PropertyInfo or by name, a direction, and an
 * optional comparer. The PropertyInfo constructor fills PropertyName from propertyInfo.Name, while
 * the name constructor leaves PropertyInfo null, so readers must handle both forms. Tuple
 * conversions let callers write (name, direction) or (property, direction).
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace quatelor.Framework.Models
{
	public readonly struct CoreCollectionSortDirection
	{
		public PropertyInfo PropertyInfo { get; }
		public string PropertyName { get; }

		public ListSortDirection SortDirection { get; }

		/// <summary>
		/// Typed as object, so any kind of comparer fits; null by default.
		/// </summary>
		public object Comparer { get; }
		
		public CoreCollectionSortDirection(PropertyInfo propertyInfo, ListSortDirection sortDirection, object comparer = null)
		{
			if (propertyInfo == null)
			{
				throw new ArgumentNullException(nameof(propertyInfo));
			}

			PropertyInfo = propertyInfo;
			PropertyName = propertyInfo.Name;

			SortDirection = sortDirection;
			Comparer = comparer;
		}

		public CoreCollectionSortDirection(string propertyName, ListSortDirection sortDirection, object comparer = null)
		{
			if (propertyName == null)
			{
				throw new ArgumentNullException(nameof(propertyName));
			}

			PropertyInfo = null;
			PropertyName = propertyName;

			SortDirection = sortDirection;
			Comparer = comparer;
		}

		/// <summary>
		/// Tuple members pass straight to the constructors, so a null name or PropertyInfo inside a
		/// tuple throws ArgumentNullException here.
		/// </summary>
		public static implicit operator CoreCollectionSortDirection((PropertyInfo propertyInfo, ListSortDirection sortDirection) value)
		{
			return new CoreCollectionSortDirection(value.propertyInfo, value.sortDirection);
		}

		public static implicit operator CoreCollectionSortDirection((string propertyName, ListSortDirection sortDirection) value)
		{
			return new CoreCollectionSortDirection(value.propertyName, value.sortDirection);
		}

		public static implicit operator CoreCollectionSortDirection((string propertyName, ListSortDirection sortDirection, object comparer) value)
		{
			return new CoreCollectionSortDirection(value.propertyName, value.sortDirection, value.comparer);
		}
	}
}
