/*
 * Registers a fixed catalogue of value converters with the IOC registry as one bootstrapper step,
 * and declares the string-writer pool and time-provider modules as dependency modules. The
 * overrides of CoreBootstrapperModule members are the link: GetRegisterSteps yields a single step
 * that routes to RegisterValueConverters, which runs nine private static helpers, one per value
 * category, in a fixed order. Every registration goes through TryRegister or TryRegisterGeneric,
 * with the lifetime call chained by ?. so it is skipped whenever the try call yields null. Each
 * converter is bound either as a singleton, one instance shared by all consumers, or as transient,
 * a new instance per resolution.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Helpers;
using quatelor.Framework.ValueConverters;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules;

/// <summary>
/// The attribute ties this module to ICoreFrameworkValueConverterBootstrapperModule, which the
/// class also implements; the class is not sealed and its public registration method is virtual, so
/// a subclass can extend or replace the converter set.
/// </summary>
[CoreImplicitBootstrapperModuleInterface(typeof(ICoreFrameworkValueConverterBootstrapperModule))]
public class CoreFrameworkValueConverterBootstrapperModule : CoreBootstrapperModule, ICoreFrameworkValueConverterBootstrapperModule
{
	#region Private Methods

	/// <summary>
	/// Binds the And, Or and Invert converters as shared singletons and the plain boolean converter
	/// as transient; because of ?., a null from TryRegister leaves that interface without a new
	/// binding and the helper simply moves on to the next line.
	/// </summary>
	private static void RegisterBooleanValueConverters(ICoreIOCRegistry registry)
	{
		registry.TryRegister<ICoreBooleanAndConverter>()?.AsSingletonOf<CoreBooleanAndConverter>();
		registry.TryRegister<ICoreBooleanConverter>()?.AsTransientOf<CoreBooleanConverter>();
		// typeof on the unbound ICoreBooleanConverter<> is needed because a generic method
		// argument cannot name an open generic type; the implementation is also given unbound, so
		// its single type parameter lines up with the interface's.
		registry.TryRegisterGeneric(typeof(ICoreBooleanConverter<>))?.AsTransient(typeof(CoreBooleanConverter<>));
		registry.TryRegister<ICoreBooleanOrConverter>()?.AsSingletonOf<CoreBooleanOrConverter>();
		registry.TryRegister<ICoreInvertBooleanConverter>()?.AsSingletonOf<CoreInvertBooleanConverter>();
	}

	/// <summary>
	/// Both cast converters are open generics with two type parameters, registered as singletons,
	/// while the non-generic convert converter is transient.
	/// </summary>
	private static void RegisterCastValueConverters(ICoreIOCRegistry registry)
	{
		registry.TryRegisterGeneric(typeof(ICoreCastConverter<,>))?.AsSingleton(typeof(CoreCastConverter<,>));
		registry.TryRegisterGeneric(typeof(ICoreSafeCastConverter<,>))?.AsSingleton(typeof(CoreSafeCastConverter<,>));
		registry.TryRegister<ICoreConvertConverter>()?.AsTransientOf<CoreConvertConverter>();
	}

	/// <summary>
	/// The component converters (calendar week, day of week, month index and value, time of day,
	/// week of year, year) are singletons; cleanup and the three kind conversions to local, UTC and
	/// primary kind are transient.
	/// </summary>
	private static void RegisterDateTimeValueConverters(ICoreIOCRegistry registry)
	{
		registry.TryRegister<ICoreDateTimeCalendarWeekConverter>()?.AsSingletonOf<CoreDateTimeCalendarWeekConverter>();
		registry.TryRegister<ICoreDateTimeCleanupConverter>()?.AsTransientOf<CoreDateTimeCleanupConverter>();
		registry.TryRegister<ICoreDateTimeDayOfWeekConverter>()?.AsSingletonOf<CoreDateTimeDayOfWeekConverter>();
		registry.TryRegister<ICoreDateTimeMonthIndexConverter>()?.AsSingletonOf<CoreDateTimeMonthIndexConverter>();
		registry.TryRegister<ICoreDateTimeMonthValueConverter>()?.AsSingletonOf<CoreDateTimeMonthValueConverter>();
		registry.TryRegister<ICoreDateTimeTimeOfDayConverter>()?.AsSingletonOf<CoreDateTimeTimeOfDayConverter>();
		registry.TryRegister<ICoreDateTimeToLocalConverter>()?.AsTransientOf<CoreDateTimeToLocalConverter>();
		registry.TryRegister<ICoreDateTimeToPrimaryKindConverter>()?.AsTransientOf<CoreDateTimeToPrimaryKindConverter>();
		registry.TryRegister<ICoreDateTimeToUtcConverter>()?.AsTransientOf<CoreDateTimeToUtcConverter>();
		registry.TryRegister<ICoreDateTimeWeekOfYearConverter>()?.AsSingletonOf<CoreDateTimeWeekOfYearConverter>();
		registry.TryRegister<ICoreDateTimeYearConverter>()?.AsSingletonOf<CoreDateTimeYearConverter>();
	}

	/// <summary>
	/// Only Ceiling, Floor, IsNaN and ToInt32 are singletons here; the other sixteen double
	/// converters, including the NaN filter, are transient.
	/// </summary>
	private static void RegisterDoubleValueConverters(ICoreIOCRegistry registry)
	{
		registry.TryRegister<ICoreDoubleAddConverter>()?.AsTransientOf<CoreDoubleAddConverter>();
		registry.TryRegister<ICoreDoubleAverageConverter>()?.AsTransientOf<CoreDoubleAverageConverter>();
		registry.TryRegister<ICoreDoubleBoundaryConverter>()?.AsTransientOf<CoreDoubleBoundaryConverter>();
		registry.TryRegister<ICoreDoubleCeilingConverter>()?.AsSingletonOf<CoreDoubleCeilingConverter>();
		registry.TryRegister<ICoreDoubleDivideConverter>()?.AsTransientOf<CoreDoubleDivideConverter>();
		registry.TryRegister<ICoreDoubleEqualsConverter>()?.AsTransientOf<CoreDoubleEqualsConverter>();
		registry.TryRegister<ICoreDoubleFloorConverter>()?.AsSingletonOf<CoreDoubleFloorConverter>();
		registry.TryRegister<ICoreDoubleIsBetweenConverter>()?.AsTransientOf<CoreDoubleIsBetweenConverter>();
		registry.TryRegister<ICoreDoubleIsGreaterThanConverter>()?.AsTransientOf<CoreDoubleIsGreaterThanConverter>();
		registry.TryRegister<ICoreDoubleIsLessThanConverter>()?.AsTransientOf<CoreDoubleIsLessThanConverter>();
		registry.TryRegister<ICoreDoubleIsNaNConverter>()?.AsSingletonOf<CoreDoubleIsNaNConverter>();
		registry.TryRegister<ICoreDoubleMaximumConverter>()?.AsTransientOf<CoreDoubleMaximumConverter>();
		registry.TryRegister<ICoreDoubleMinimumConverter>()?.AsTransientOf<CoreDoubleMinimumConverter>();
		registry.TryRegister<ICoreDoubleModuloConverter>()?.AsTransientOf<CoreDoubleModuloConverter>();
		registry.TryRegister<ICoreDoubleMultiplyConverter>()?.AsTransientOf<CoreDoubleMultiplyConverter>();
		registry.TryRegister<ICoreDoubleRoundConverter>()?.AsTransientOf<CoreDoubleRoundConverter>();
		registry.TryRegister<ICoreDoubleSubtractConverter>()?.AsTransientOf<CoreDoubleSubtractConverter>();
		registry.TryRegister<ICoreDoubleSumConverter>()?.AsTransientOf<CoreDoubleSumConverter>();
		registry.TryRegister<ICoreDoubleToInt32Converter>()?.AsSingletonOf<CoreDoubleToInt32Converter>();
		registry.TryRegister<ICoreFilterDoubleNaNConverter>()?.AsTransientOf<CoreFilterDoubleNaNConverter>();
	}

	/// <summary>
	/// All three formatting converters are transient, so each resolution gets its own instance.
	/// </summary>
	private static void RegisterFormatValueConverters(ICoreIOCRegistry registry)
	{
		registry.TryRegister<ICoreDayOfWeekToDayNameConverter>()?.AsTransientOf<CoreDayOfWeekToDayNameConverter>();
		registry.TryRegister<ICoreEnumToLocalizedStringConverter>()?.AsTransientOf<CoreEnumToLocalizedStringConverter>();
		registry.TryRegister<ICoreMonthValueToMonthNameConverter>()?.AsTransientOf<CoreMonthValueToMonthNameConverter>();
	}

	private static void RegisterInt32ValueConverters(ICoreIOCRegistry registry)
	{
		registry.TryRegister<ICoreInt32AddConverter>()?.AsTransientOf<CoreInt32AddConverter>();
		registry.TryRegister<ICoreInt32AverageConverter>()?.AsTransientOf<CoreInt32AverageConverter>();
		registry.TryRegister<ICoreInt32BoundaryConverter>()?.AsTransientOf<CoreInt32BoundaryConverter>();
		registry.TryRegister<ICoreInt32DivideConverter>()?.AsTransientOf<CoreInt32DivideConverter>();
		registry.TryRegister<ICoreInt32EqualsConverter>()?.AsTransientOf<CoreInt32EqualsConverter>();
		registry.TryRegister<ICoreInt32IsBetweenConverter>()?.AsTransientOf<CoreInt32IsBetweenConverter>();
		registry.TryRegister<ICoreInt32IsGreaterThanConverter>()?.AsTransientOf<CoreInt32IsGreaterThanConverter>();
		registry.TryRegister<ICoreInt32IsLessThanConverter>()?.AsTransientOf<CoreInt32IsLessThanConverter>();
		registry.TryRegister<ICoreInt32MaximumConverter>()?.AsTransientOf<CoreInt32MaximumConverter>();
		registry.TryRegister<ICoreInt32MinimumConverter>()?.AsTransientOf<CoreInt32MinimumConverter>();
		registry.TryRegister<ICoreInt32ModuloConverter>()?.AsTransientOf<CoreInt32ModuloConverter>();
		registry.TryRegister<ICoreInt32MultiplyConverter>()?.AsTransientOf<CoreInt32MultiplyConverter>();
		registry.TryRegister<ICoreInt32SubtractConverter>()?.AsTransientOf<CoreInt32SubtractConverter>();
		registry.TryRegister<ICoreInt32SumConverter>()?.AsTransientOf<CoreInt32SumConverter>();
		registry.TryRegister<ICoreInt32ToDoubleConverter>()?.AsSingletonOf<CoreInt32ToDoubleConverter>();
	}

	/// <summary>
	/// The two null checks are singletons; the filter, null filter, type check and ToString
	/// converters are transient.
	/// </summary>
	private static void RegisterObjectValueConverters(ICoreIOCRegistry registry)
	{
		registry.TryRegister<ICoreFilterConverter>()?.AsTransientOf<CoreFilterConverter>();
		registry.TryRegister<ICoreFilterNullConverter>()?.AsTransientOf<CoreFilterNullConverter>();
		registry.TryRegister<ICoreObjectIsNotNullConverter>()?.AsSingletonOf<CoreObjectIsNotNullConverter>();
		registry.TryRegister<ICoreObjectIsNullConverter>()?.AsSingletonOf<CoreObjectIsNullConverter>();
		registry.TryRegister<ICoreObjectIsOfTypeConverter>()?.AsTransientOf<CoreObjectIsOfTypeConverter>();
		registry.TryRegister<ICoreObjectToStringConverter>()?.AsTransientOf<CoreObjectToStringConverter>();
	}

	/// <summary>
	/// The four null, empty and whitespace checks and the length converter are singletons; the
	/// concatenation, filtering, case, substring and trim converters are transient.
	/// </summary>
	private static void RegisterStringValueConverters(ICoreIOCRegistry registry)
	{
		registry.TryRegister<ICoreConcatenateStringsConverter>()?.AsTransientOf<CoreConcatenateStringsConverter>();
		registry.TryRegister<ICoreFilterNonPrintableCharsConverter>()?.AsTransientOf<CoreFilterNonPrintableCharsConverter>();
		registry.TryRegister<ICoreFilterNullStringConverter>()?.AsTransientOf<CoreFilterNullStringConverter>();
		registry.TryRegister<ICoreStringCaseConverter>()?.AsTransientOf<CoreStringCaseConverter>();
		registry.TryRegister<ICoreStringIsNotNullOrEmptyConverter>()?.AsSingletonOf<CoreStringIsNotNullOrEmptyConverter>();
		registry.TryRegister<ICoreStringIsNotNullOrWhiteSpaceConverter>()?.AsSingletonOf<CoreStringIsNotNullOrWhiteSpaceConverter>();
		registry.TryRegister<ICoreStringIsNullOrEmptyConverter>()?.AsSingletonOf<CoreStringIsNullOrEmptyConverter>();
		registry.TryRegister<ICoreStringIsNullOrWhiteSpaceConverter>()?.AsSingletonOf<CoreStringIsNullOrWhiteSpaceConverter>();
		registry.TryRegister<ICoreStringLengthConverter>()?.AsSingletonOf<CoreStringLengthConverter>();
		registry.TryRegister<ICoreSubStringConverter>()?.AsTransientOf<CoreSubStringConverter>();
		registry.TryRegister<ICoreTrimStringConverter>()?.AsTransientOf<CoreTrimStringConverter>();
	}

	/// <summary>
	/// All seven TimeSpan converters are bound as singletons, making this the only group without a
	/// transient binding.
	/// </summary>
	private static void RegisterTimeSpanValueConverters(ICoreIOCRegistry registry)
	{
		registry.TryRegister<ICoreTimeSpanTicksConverter>()?.AsSingletonOf<CoreTimeSpanTicksConverter>();
		registry.TryRegister<ICoreTimeSpanTotalDaysConverter>()?.AsSingletonOf<CoreTimeSpanTotalDaysConverter>();
		registry.TryRegister<ICoreTimeSpanTotalHoursConverter>()?.AsSingletonOf<CoreTimeSpanTotalHoursConverter>();
		registry.TryRegister<ICoreTimeSpanTotalMicrosecondsConverter>()?.AsSingletonOf<CoreTimeSpanTotalMicrosecondsConverter>();
		registry.TryRegister<ICoreTimeSpanTotalMillisecondsConverter>()?.AsSingletonOf<CoreTimeSpanTotalMillisecondsConverter>();
		registry.TryRegister<ICoreTimeSpanTotalMinutesConverter>()?.AsSingletonOf<CoreTimeSpanTotalMinutesConverter>();
		registry.TryRegister<ICoreTimeSpanTotalSecondsConverter>()?.AsSingletonOf<CoreTimeSpanTotalSecondsConverter>();
	}

	#endregion

	#region Protected Methods

	protected override void RegisterDependencyModules(ICoreBootstrapperModuleRegistry moduleRegistry)
	{
		// Throws before either dependency is declared, so a null registry never leaves a partially
		// built dependency chain.
		ArgumentNullException.ThrowIfNull(moduleRegistry);

		// Declares two dependency modules, the string-writer instance pool and the time provider,
		// through the fluent CoreFramework() accessor; CoreFramework() is called a second time to
		// continue the chain on the value returned by the first registration.
		moduleRegistry.CoreFramework().RegisterStringWriterInstancePoolModule().CoreFramework().RegisterTimeProviderModule();
	}

	/// <summary>
	/// Iterator method: nothing runs until the caller enumerates the sequence, and the sequence
	/// holds exactly one step.
	/// </summary>
	protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
	{
		// The method group is bound on this, so the step invokes the most-derived override of the
		// virtual RegisterValueConverters rather than necessarily this class's version.
		yield return this.Step(RegisterValueConverters);
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Entry point of the single register step; being public, it can also be called directly with
	/// any registry.
	/// </summary>
	public virtual void RegisterValueConverters(ICoreIOCRegistry registry)
	{
		// Rejected up front so that no helper runs and no converter is registered when the
		// registry is null.
		ArgumentNullException.ThrowIfNull(registry);

		// The helpers run in a fixed sequence; since no interface appears in two groups,
		// reordering them changes only the order in which registrations reach the registry, not
		// which bindings are attempted.
		RegisterBooleanValueConverters(registry);
		RegisterCastValueConverters(registry);
		RegisterDateTimeValueConverters(registry);
		RegisterDoubleValueConverters(registry);
		RegisterFormatValueConverters(registry);
		RegisterInt32ValueConverters(registry);
		RegisterObjectValueConverters(registry);
		RegisterStringValueConverters(registry);
		RegisterTimeSpanValueConverters(registry);
	}

	#endregion
}
