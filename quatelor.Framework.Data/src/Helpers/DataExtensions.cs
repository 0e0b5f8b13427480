using System;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;
using quatelor.Framework.ValueConverters;

namespace quatelor.Framework.Helpers
{
	/// <summary>
	/// Extensions for converters / mappers.
	/// </summary>
	[CLSCompliant(true)]
	public static class DataExtensions
	{
		//instance+static methods

		#region AsDataModelMapper

		/// <summary>
		/// Gets the <see cref="IDataModelMapper"/> of this <see cref="ICoreValueConverter"/>:
		///	<list type="bullet">
		///		<item>If <paramref name="converter"/> implements <see cref="IDataModelMapper"/> it is returned</item>
		///		<item>Otherwise the <see cref="IDataModelMapperProvider"/> is called to create a wrapping <see cref="IDataModelMapper"/>.</item>
		///	</list>
		/// </summary>
		/// <exception cref="CoreMemberAccessNotSupportedException"><see cref="CoreIOCHelper.Resolver"/> = <see langword="null"/>.</exception>
		public static IDataModelMapper AsDataModelMapper(this ICoreValueConverter converter)
		{
			// A null converter yields null instead of throwing, so callers can pass an optional
			// converter straight through.
			if (converter == null)
			{
				return null;
			}
			else if (converter is IDataModelMapper mapper)
			{
				return mapper;
			}
			else
			{
				// Wrapping needs the IOC container; without a resolver there is no way to reach
				// the mapper provider, so this path throws before any resolve is tried.
				if (!CoreIOCHelper.HasResolver)
				{
					throw new CoreMemberAccessNotSupportedException(typeof(DataExtensions), nameof(AsDataModelMapper));
				}

				// The factory is resolved first and the provider taken from it, so the provider
				// registered in the IOC container decides how converters are wrapped.
				var iocFactory = CoreIOCHelper.Resolve<ICoreIOCFactory>();
				var mapperProvider = iocFactory.GetInstanceOf<IDataModelMapperProvider>();
				return mapperProvider.Wrap(converter);
			}
		}

		/// <summary>
		/// Gets the <see cref="IDataModelMapper{TSourceValue, TTargetValue}"/> of this <see cref="ICoreValueConverter{TSourceValue, TTargetValue}"/>:
		///	<list type="bullet">
		///		<item>If <paramref name="converter"/> implements <see cref="IDataModelMapper{TSourceValue, TTargetValue}"/> it is returned</item>
		///		<item>Otherwise the <see cref="IDataModelMapperProvider"/> is called to create a wrapping <see cref="IDataModelMapper{TSourceValue, TTargetValue}"/>.</item>
		///	</list>
		/// </summary>
		/// <exception cref="CoreMemberAccessNotSupportedException"><see cref="CoreIOCHelper.Resolver"/> = <see langword="null"/>.</exception>
		public static IDataModelMapper<TSourceValue, TTargetValue> AsDataModelMapper<TSourceValue, TTargetValue>(this ICoreValueConverter<TSourceValue, TTargetValue> converter)
			where TSourceValue : class
			where TTargetValue : class
		{
			// Same rules as the non-generic overload: null passes through, an existing typed
			// mapper is returned as is, anything else is wrapped.
			if (converter == null)
			{
				return null;
			}
			else if (converter is IDataModelMapper<TSourceValue, TTargetValue> mapper)
			{
				return mapper;
			}
			else
			{
				if (!CoreIOCHelper.HasResolver)
				{
					// The exception names the method group, so both overloads report the same
					// member name.
					throw new CoreMemberAccessNotSupportedException(typeof(DataExtensions), nameof(AsDataModelMapper));
				}

				var iocFactory = CoreIOCHelper.Resolve<ICoreIOCFactory>();
				var mapperProvider = iocFactory.GetInstanceOf<IDataModelMapperProvider>();
				return mapperProvider.Wrap(converter);
			}
		}

		#endregion AsDataModelMapper

		#region DataMemberMappingDirection

		/// <summary>
		/// Keeps only the flags of <see cref="eDataMemberMappingDirection.Any"/>
		/// and replaces the result with <see cref="eDataMemberMappingDirection.IO"/> if the remaining value of
		/// <paramref name="direction"/> = <see cref="eDataMemberMappingDirection.Default"/>.
		/// </summary>
		public static eDataMemberMappingDirection GetEffectiveDirection(this eDataMemberMappingDirection direction)
		{
			// Bits outside Any are dropped first, so unknown flags never count as a direction.
			direction &= eDataMemberMappingDirection.Any;
			// An empty result falls back to IO; for example a value carrying only flags outside
			// Any becomes IO rather than Default.
			return direction == eDataMemberMappingDirection.Default
				? eDataMemberMappingDirection.IO
				: direction;
		}

		#endregion DataMemberMappingDirection

	}
}
