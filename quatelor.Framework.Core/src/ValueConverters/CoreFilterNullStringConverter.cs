using System;
using System.Globalization;


namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// <para>
	/// The <c>CoreFilterNullStringConverter</c> type represents a
	/// <see cref="ICoreFilterNullStringConverter"/> which filters <c>null</c>
	/// strings - it's possible to specify a replacement value.
	/// </para>
	/// <para>
	///		Empty strings (<b>""</b>) are filtered as well, if the <see cref="FilterIsNullOrEmpty"/>
	///		property is <c>true.</c>
	/// </para>
	/// <para>
	///		White space strings (<b>"   "</b>) are filtered as well, if the
	///		<see cref="FilterIsNullOrWhiteSpace"/> property is <c>true.</c>
	/// </para>
	/// </summary>
	public sealed class CoreFilterNullStringConverter : CoreValueConverter<string, object>, ICoreFilterNullStringConverter
	{
		#region Attributes

		/// <summary>
		/// The three filter properties share this one field, so at most one of them is true at any
		/// time.
		/// </summary>
		private eFilter _filter;

		#endregion

		#region Properties - Interface ICoreFilterNullStringConverter

		public bool FilterIsNull
		{
			get => GetFilter(eFilter.Null);
			set => SetFilter(eFilter.Null, value);
		}

		public bool FilterIsNullOrEmpty
		{
			get => GetFilter(eFilter.NullOrEmpty);
			set => SetFilter(eFilter.NullOrEmpty, value);
		}

		public bool FilterIsNullOrWhiteSpace
		{
			get => GetFilter(eFilter.NullOrWhiteSpace);
			set => SetFilter(eFilter.NullOrWhiteSpace, value);
		}
		
		public object Replacement { get; set; }

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Initializes a new instance of <see cref="CoreFilterNullStringConverter"/>.
		/// </summary>
		public CoreFilterNullStringConverter()
		{
			// By default only null is replaced; empty and blank strings pass through.
			_filter = eFilter.Null;
		}

		#endregion

		#region Helpers

		private bool GetFilter(eFilter filter)
		{
			return _filter == filter;
		}

		/// <summary>
		/// Setting a filter to true replaces whichever was active; setting it to false clears only
		/// the active one, and clearing an inactive one changes nothing.
		/// </summary>
		private void SetFilter(eFilter filter, bool value)
		{
			if (value)
				_filter = filter;
			else if (_filter == filter)
				_filter = eFilter.None;
		}

		#endregion

		#region Methods - Interface ICoreValueConverter

		public override object Convert(string value, CultureInfo culture = null, object parameter = null)
		{
			switch (_filter)
			{
				case eFilter.Null:
					// Replacement may be null, in which case a null input still yields null.
					return value ?? Replacement;

				case eFilter.NullOrEmpty:
					return string.IsNullOrEmpty(value)
						? Replacement
						: value;

				case eFilter.NullOrWhiteSpace:
					return string.IsNullOrWhiteSpace(value)
						? Replacement
						: value;
				
				case eFilter.None:
				default:
					return value;
			}
		}
		#endregion

		#region Enum - eFilter
		private enum eFilter
		{
			None = 0,
			Null = 1,
			NullOrEmpty = 2,
			NullOrWhiteSpace = 3
		}
		#endregion
	}
}
