using System;
using System.Globalization;

using quatelor.Framework.Enums;


namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// <para>
	/// The <c>CoreTrimStringConverter</c> type represents a
	/// <see cref="ICoreTrimStringConverter"/> which allows trimming the string value
	/// defined by the <see cref="ICoreValueConverter{TIn,TOut}"/> instance.
	/// </para>
	/// <para>
	/// It's possible to configure whether a string should be trimmed or
	/// trimmed at the start and / or end of the string. The desired trim
	/// strategy can be specified by accessing the property <see cref="Trim"/>,
	/// <see cref="TrimStart"/> or <see cref="TrimEnd"/>.
	/// </para>
	/// <para>
	///		By default the converter performs a trim on the start and end of
	///		a string.
	/// </para>
	/// <para>
	///		It's possible to specify a custom collection of characters which
	///		should be trimmed by specifying the property <see cref="TrimChars"/>.
	/// </para>
	/// </summary>
	public sealed class CoreTrimStringConverter : CoreValueConverter<string, string>, ICoreTrimStringConverter
	{
		#region Attributes

		private eCoreTriState _trimStart;
		private eCoreTriState _trimEnd;

		#endregion

		#region Helpers

		/// <summary>
		/// Inherited means follow the other side: an explicit True on one side leaves an Inherited
		/// other side off, an explicit False turns it on, and both Inherited trims both ends.
		/// </summary>
		private static (bool trimStart, bool trimEnd) GetTrimState(eCoreTriState trimStart, eCoreTriState trimEnd)
		{
			switch (trimStart)
			{
				case eCoreTriState.True: return (true, trimEnd == eCoreTriState.True);
				case eCoreTriState.False: return (false, trimEnd != eCoreTriState.False);
				default:
					switch(trimEnd)
					{
						case eCoreTriState.True:
							return (false, true);
						case eCoreTriState.False:
							return (true, false);
						default:
							return (true, true);
					}
			}
		}

		#endregion

		#region Properties - Interface ICoreTrimStringConverter

		/// <summary>
		/// Null or empty trims whitespace, as with the string Trim methods.
		/// </summary>
		public char[] TrimChars { get; set; }

		public bool Trim
		{
			get
			{
				var (trimStart, trimEnd) = GetTrimState(_trimStart, _trimEnd);
				return trimStart && trimEnd;
			}
			set
			{
				// Setting Trim fixes both sides explicitly, replacing any Inherited state.
				_trimStart = _trimEnd = value ? eCoreTriState.True : eCoreTriState.False;
			}
		}

		public bool TrimStart
		{
			get => GetTrimState(_trimStart, _trimEnd).trimStart;
			set => _trimStart = value ? eCoreTriState.True : eCoreTriState.False;
		}

		public bool TrimEnd
		{
			get => GetTrimState(_trimStart, _trimEnd).trimEnd;
			set => _trimEnd = value ? eCoreTriState.True : eCoreTriState.False;
		}

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Initializes a new instance of <see cref="CoreTrimStringConverter"/>.
		/// </summary>
		public CoreTrimStringConverter()
		{
			TrimChars = null;
			_trimStart = _trimEnd = eCoreTriState.UseDefault;
		}

		#endregion

		#region Methods - Interface ICoreValueConverter

		public override string Convert(string value, CultureInfo culture = null, object parameter = null)
		{
			// Null and "" come back as they are, without evaluating trim state.
			if (string.IsNullOrEmpty(value))
				return value;

			var (trimStart, trimEnd) = GetTrimState(_trimStart, _trimEnd);
			if (trimStart)
			{
				return !trimEnd
					? value.TrimStart(TrimChars)
					: value.Trim(TrimChars);
			}

			return !trimEnd
				? value
				: value.TrimEnd(TrimChars);
		}

		#endregion
	}
}
