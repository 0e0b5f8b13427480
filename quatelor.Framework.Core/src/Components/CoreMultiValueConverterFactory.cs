using quatelor.Framework.ValueConverters;
using System;
using System.Collections.Generic;

namespace quatelor.Framework.Components
{
	/// <summary>
	/// Implements the <see cref="ICoreMultiValueConverterFactory"/> interface.
	/// </summary>
	public sealed class CoreMultiValueConverterFactory
		: ICoreMultiValueConverterFactory
	{	// class CoreMultiValueConverterFactory


		#region C.R.U.D.

		#region Create converter with only "convert" function

		/// <summary>
		/// Creates an instance of the <see cref="ICoreMultiValueConverter{TSourceValue, TTargetValue}"/> interface that
		/// supports "convert" operation only.
		/// </summary>
		/// <typeparam name="TSourceValue">The source type.</typeparam>
		/// <typeparam name="TTargetValue">The target type.</typeparam>
		/// <param name="convert">
		/// A reference to function that converts an array of the source values to a value of
		/// the target type.
		/// </param>
		/// <returns>
		/// Returns an instance of a class implementing the <see cref="ICoreMultiValueConverter{TSourceValue, TTargetValue}"/>
		/// that supports "convert" operation only.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="convert"/> is <see langword="null"/>.
		/// </exception>
		public ICoreMultiValueConverter<TSourceValue, TTargetValue> ConvertOnly<TSourceValue, TTargetValue>(Func<IReadOnlyList<TSourceValue>, TTargetValue> convert)
		{	// ConvertOnly
			// The check happens here so the factory fails before a converter object is built.
			if (convert == null)
			{	// if
				throw new ArgumentNullException(nameof(convert));
			}	// if
			// A null backward function marks the converter as supporting "convert" only.
			return new CoreRelayMultiValueConverter<TSourceValue, TTargetValue>(convert, null);
		}	// ConvertOnly


		/// <summary>
		/// Creates an instance of the <see cref="ICoreMultiValueConverter{TSourceValue, TTargetValue}"/> interface that
		/// supports "convert" operation only.
		/// </summary>
		/// <typeparam name="TSourceValue">The source type.</typeparam>
		/// <typeparam name="TTargetValue">The target type.</typeparam>
		/// <param name="convert">
		/// A reference to function that converts an array of the source values to a value of
		/// the target type.
		/// </param>
		/// <returns>
		/// Returns an instance of a class implementing the <see cref="ICoreMultiValueConverter{TSourceValue, TTargetValue}"/>
		/// that supports "convert" operation only.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="convert"/> is <see langword="null"/>.
		/// </exception>
		public ICoreMultiValueConverter<TSourceValue, TTargetValue> ConvertOnly<TSourceValue, TTargetValue>(Func<IReadOnlyList<TSourceValue>, System.Globalization.CultureInfo, Object?, TTargetValue> convert)
		{	// ConvertOnly
			// This overload takes a function that also receives the culture and the converter
			// parameter.
			if (convert == null)
			{	// if
				throw new ArgumentNullException(nameof(convert));
			}	// if
			// As in the simpler overload, a null backward function marks the converter as one-way.
			return new CoreRelayMultiValueConverter<TSourceValue, TTargetValue>(convert, null);
		}   // ConvertOnly

		#endregion // Create converter with only "convert" function


		#region Create converter with only "backward convert" function

		/// <summary>
		/// Creates an instance of the <see cref="ICoreMultiValueConverter{TSourceValue, TTargetValue}"/> interface that
		/// supports "backward convert" operation only.
		/// </summary>
		/// <typeparam name="TSourceValue">The type of the source value.</typeparam>
		/// <typeparam name="TTargetValue">The type of the target value.</typeparam>
		/// <param name="convertBack">
		/// A reference to function that converts a value of the target type to an array of
		/// the source values.
		/// </param>
		/// <returns>
		/// Returns an instance of a class implementing the <see cref="ICoreMultiValueConverter{TSourceValue, TTargetValue}"/>
		/// that supports "backward convert" operation only.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="convertBack"/> is <see langword="null"/>.
		/// </exception>
		public ICoreMultiValueConverter<TSourceValue, TTargetValue> ConvertBackOnly<TSourceValue, TTargetValue>(Func<TTargetValue, IReadOnlyList<TSourceValue>> convertBack)
		{	// ConvertBackOnly
			// The check happens here so the factory fails before a converter object is built.
			if (convertBack == null)
			{	// if
				throw new ArgumentNullException(nameof(convertBack));
			}	// if
			// A null forward function marks the converter as supporting "backward convert" only.
			return new CoreRelayMultiValueConverter<TSourceValue, TTargetValue>(null, convertBack);
		}	// ConvertBackOnly


		/// <summary>
		/// Creates an instance of the <see cref="ICoreMultiValueConverter{TSourceValue, TTargetValue}"/> interface that
		/// supports "backward convert" operation only.
		/// </summary>
		/// <typeparam name="TSourceValue">The type of the source value.</typeparam>
		/// <typeparam name="TTargetValue">The type of the target value.</typeparam>
		/// <param name="convertBack">
		/// A reference to function that converts a value of the target type to an array of
		/// the source values.
		/// </param>
		/// <returns>
		/// Returns an instance of a class implementing the <see cref="ICoreMultiValueConverter{TSourceValue, TTargetValue}"/>
		/// that supports "backward convert" operation only.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="convertBack"/> is <see langword="null"/>.
		/// </exception>
		public ICoreMultiValueConverter<TSourceValue, TTargetValue> ConvertBackOnly<TSourceValue, TTargetValue>(Func<TTargetValue, System.Globalization.CultureInfo, Object?, IReadOnlyList<TSourceValue>> convertBack)
		{	// ConvertBackOnly
			// This overload takes a function that also receives the target value, the culture and
			// the converter parameter.
			if (convertBack == null)
			{	// if
				throw new ArgumentNullException(nameof(convertBack));
			}	// if
			// As in the simpler overload, a null forward function marks the converter as
			// backward-only.
			return new CoreRelayMultiValueConverter<TSourceValue, TTargetValue>(null, convertBack);
		}	// ConvertBackOnly

		#endregion // Create converter with only "backward convert" function


		#region Create TwoWay Converters

		/// <summary>
		/// Creates an instance of the <see cref="ICoreMultiValueConverter{TSourceValue, TTargetValue}"/> interface that
		/// supports both "convert" operation and "backward convert" operation.
		/// </summary>
		/// <typeparam name="TSourceValue">The type of the source value.</typeparam>
		/// <typeparam name="TTargetValue">The type of the target value.</typeparam>
		/// <param name="convert">
		/// A reference to function that converts an array of the source values to a value of
		/// the target type.
		/// </param>
		/// <param name="convertBack">
		/// A reference to function that converts a value of the target type to an array of
		/// the source values.
		/// </param>
		/// <returns>
		/// Returns an instance of a class implementing the <see cref="ICoreMultiValueConverter{TSourceValue, TTargetValue}"/> that
		/// supports both "convert" operation and "backward convert" operation.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="convert"/> is <see langword="null"/>; or <paramref name="convertBack"/> is <see langword="null"/>.
		/// </exception>
		public ICoreMultiValueConverter<TSourceValue, TTargetValue> TwoWay<TSourceValue, TTargetValue>(Func<IReadOnlyList<TSourceValue>, TTargetValue> convert, Func<TTargetValue, IReadOnlyList<TSourceValue>> convertBack)
		{	// TwoWay
			// Both directions are required here. Passing null for either one throws instead of
			// silently producing a one-way converter.
			if (convert == null)
			{	// if
				throw new ArgumentNullException(nameof(convert));
			}	// if
			if (convertBack == null)
			{	// if
				throw new ArgumentNullException(nameof(convertBack));
			}	// if
			// The same relay class serves every factory method. Only which of its two functions is
			// null differs.
			return new CoreRelayMultiValueConverter<TSourceValue, TTargetValue>(convert, convertBack);
		}	// TwoWay


		/// <summary>
		/// Creates an instance of the <see cref="ICoreMultiValueConverter{TSourceValue, TTargetValue}"/> interface that
		/// supports both "convert" operation and "backward convert" operation.
		/// </summary>
		/// <typeparam name="TSourceValue">The type of the source value.</typeparam>
		/// <typeparam name="TTargetValue">The type of the target value.</typeparam>
		/// <param name="convert">
		/// A reference to function that converts an array of the source values to a value of
		/// the target type.
		/// </param>
		/// <param name="convertBack">
		/// A reference to function that converts a value of the target type to an array of
		/// the source values.
		/// </param>
		/// <returns>
		/// Returns an instance of a class implementing the <see cref="ICoreMultiValueConverter{TSourceValue, TTargetValue}"/> that
		/// supports both "convert" operation and "backward convert" operation.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="convert"/> is <see langword="null"/>; or <paramref name="convertBack"/> is <see langword="null"/>.
		/// </exception>
		public ICoreMultiValueConverter<TSourceValue, TTargetValue> TwoWay<TSourceValue, TTargetValue>(Func<IReadOnlyList<TSourceValue>, System.Globalization.CultureInfo, Object?, TTargetValue> convert, Func<TTargetValue, System.Globalization.CultureInfo, Object?, IReadOnlyList<TSourceValue>> convertBack)
		{	// TwoWay
			// Both culture-aware functions are required. Each null argument is reported under its
			// own parameter name.
			if (convert == null)
			{	// if
				throw new ArgumentNullException(nameof(convert));
			}	// if
			if (convertBack == null)
			{	// if
				throw new ArgumentNullException(nameof(convertBack));
			}	// if
			return new CoreRelayMultiValueConverter<TSourceValue, TTargetValue>(convert, convertBack);
		}	// TwoWay		

		#endregion // Create TwoWay Converters

		#endregion // C.R.U.D.


	}	// class CoreMultiValueConverterFactory

}
