using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;


namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// <para>
	/// The <c>CoreStringCaseConverter</c> type represents a
	/// <see cref="ICoreStringCaseConverter"/> which converts the string case
	/// represented by the <see cref="ICoreValueConverter{TIn,TOut}"/> value,
	/// if it's not <c>null</c>, into either upper case string, lower case
	/// string or a string where only the first character of each word is in
	/// upper case.
	/// </para>
	/// <para>
	///		The <see cref="Case"/> property specifies the required type of
	///		string case conversion.
	/// </para>
	/// <para>
	///		If the type is used for binding (i.e. as a converter for binding to
	///		an observable object property) and the converter must convert to
	///		upper case, seriously consider using the WPF <see cref="BindingBase.UpdateSourceTrigger"/>
	///		value <b>PropertyChanged</b> so conversion is active during user
	///		input. Otherwise, conversion will trigger when the user finished
	///		editing and the input control updates the bound source.
	/// </para>
	/// </summary>
	public sealed class CoreStringCaseConverter : CoreValueConverter<string, string>, ICoreStringCaseConverter
	{
		#region Constants

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private const string FirstUpperRegExPattern = @"(\w)(\w*[^\w]*)";

		#endregion

		#region Static Data Members

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly Regex FirstUpperRegEx;

		#endregion

		#region Properties - Interface ICoreStringCaseConverter

		public eCoreStringCase Case { get; set; }

		#endregion

		#region Attributes

		private readonly ICoreInstancePoolDisposable<ICoreStringWriter> _stringWriterInstancePool;

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Initializes static data of the <see cref="CoreStringCaseConverter"/> type.
		/// </summary>
		static CoreStringCaseConverter()
		{
			FirstUpperRegEx = new Regex(FirstUpperRegExPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="CoreStringCaseConverter"/>.
		/// </summary>
		/// <param name="stringWriterInstancePool">
		/// The object pool for string writer instances.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// If parameter <paramref name="stringWriterInstancePool"/> is <c>null</c>.
		/// </exception>
		[CoreIOCConstructor]
		public CoreStringCaseConverter(ICoreInstancePoolDisposable<ICoreStringWriter> stringWriterInstancePool)
		{
			if (stringWriterInstancePool == null) throw new ArgumentNullException(nameof(stringWriterInstancePool));

			_stringWriterInstancePool = stringWriterInstancePool;
			// Only this constructor sets Case to Upper; the parameterless one leaves it at the
			// enum's default value.
			Case = eCoreStringCase.Upper;
		}

		/// <summary>
		/// Initializes a new instance of <see cref="CoreStringCaseConverter"/>.
		/// </summary>
		public CoreStringCaseConverter()
		{
			_stringWriterInstancePool = new CoreStringWriterInstancePool(new CoreInstancePoolFactory());
		}

		#endregion

		#region Methods - Interface ICoreValueConverter
		
		public override string Convert(string value, CultureInfo culture = null, object parameter = null)
		{
			if (value == null)
				return null;

			switch (Case)
			{
				case eCoreStringCase.Upper:
					// When no culture is given, the current culture decides casing rules, so the
					// same input can convert differently per thread.
					return (culture ?? CurrentCulture()).TextInfo.ToUpper(value);

				case eCoreStringCase.Lower:
					return (culture ?? CurrentCulture()).TextInfo.ToLower(value);
				
				case eCoreStringCase.FirstUpper:
				{
					var stringWriter = _stringWriterInstancePool.GetInstance();
					try
					{
						var result = stringWriter.StringBuilder;
						// Pre-sizing avoids regrowth, as the output has the same number of chars
						// as the input in most cases.
						if (result.Capacity < value.Length)
							result.Capacity = value.Length;

						var textInfo = (culture ?? CurrentCulture()).TextInfo;
						var m = FirstUpperRegEx.Match(value);
						// Text before the first word character, or the whole text when there is no
						// word character, is kept in lower case.
						if (!m.Success || m.Index != 0)
							result.Append(textInfo.ToLower(m.Success ? value.Substring(0, m.Index) : value));

						while (m.Success)
						{
							// For "hELLO wORLD" the matches "hELLO " and "wORLD" give "Hello
							// World".
							result.Append(textInfo.ToUpper(m.Groups[1].Value));
							result.Append(textInfo.ToLower(m.Groups[2].Value));
							m = m.NextMatch();
						}

						return result.ToString();
					}
					finally
					{
						// The writer goes back to the pool even when casing throws; the result was
						// already copied out by ToString.
						_stringWriterInstancePool.Recycle(stringWriter);
					}
				}
			}
			// Reached for any Case value outside the three handled ones; the text is returned
			// unchanged.
			return value;
		}

		#endregion
	}
}
