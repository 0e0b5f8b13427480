/*
 * Cuts a substring either forward from a start index or backward from a point counted off the
 * string's end, clamping every bound so out-of-range settings give a shorter or empty result
 * instead of throwing.
 */
using System;
using System.Globalization;


namespace quatelor.Framework.ValueConverters
{
	public sealed class CoreSubStringConverter : CoreValueConverter<string, string>, ICoreSubStringConverter
	{
		#region Attributes

		private int _startIndex;
		private int _length;
		private int _endIndex;

		#endregion

		#region Properties - Interface ICoreSubStringConverter

		public int StartIndex
		{
			get => _startIndex;
			set
			{
				_startIndex = Math.Max(-1, value);
				// A start value of 0 or more clears the end-based mode, so only one mode is active
				// at a time; -1 means unset.
				if (_startIndex >= 0) _endIndex = -1;
			}

		}
		
		public int Length
		{
			get => _length;
			set => _length = Math.Max(-1, value);
		}
		
		public int EndIndex
		{
			get => _endIndex;
			set
			{
				_endIndex = Math.Max(-1, value);
				if (_endIndex >= 0) _startIndex = -1;
			}
		}

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Initializes a new instance of <see cref="CoreSubStringConverter"/>.
		/// </summary>
		public CoreSubStringConverter()
		{
			_startIndex = -1;
			_length = -1;
			_endIndex = -1;
		}

		#endregion

		#region Methods - Interface ICoreValueConverter

		public override string Convert(string value, CultureInfo culture = null, object parameter = null)
		{
			if (value == null) return null;

			int from, to;
			if (_startIndex != -1)
			{
				int l = value.Length;
				to = l;
				from = Math.Min(l, _startIndex);
				if (_length != -1) l = _length;
				// With StartIndex 2 and Length 3, "abcdefg" gives from 2 and to 5, so "cde"; a
				// start past the end makes from equal to to.
				to = Math.Min(to, from + l);
			}
			else if (_endIndex != -1)
			{
				int l = value.Length;
				// EndIndex counts characters dropped from the end: with EndIndex 1 and Length 3,
				// "abcdefg" gives to 6 and from 3, so "def".
				to = Math.Max(0, l - _endIndex);
				if (_length != -1) l = _length;
				from = Math.Max(0, to - l);
			}
			else return value;

			return from == to ? string.Empty : value.Substring(from, to - from);
		}

		#endregion
	}
}
