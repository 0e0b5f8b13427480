/*
 * Prints one line on three parts of the Data framework. The first is the selector taken from a
 * fresh bootstrapper's module registry. The second is the effective direction computed for two
 * mapping-direction values. The third is AsDataModelMapper applied to a null converter and to a
 * converter that already implements the model-mapper interface. PersonNameMapper is that
 * converter, and it maps only from a person to its name.
 */
using System.Globalization;
using System.Reflection;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using quatelor.Framework.ValueConverters;

namespace quatelor.Framework.Example;

/// <summary>
/// The Data framework's module selector, mapping directions and model mappers.
/// </summary>
internal static class DataJobs
{
	private sealed record Person(string Name);

	/// <summary>A value converter that is a model mapper already: a person to its name.</summary>
	private sealed class PersonNameMapper : IDataModelMapper<Person, string>
	{
		public Type TypeOfSourceValue => typeof(Person);
		public TypeInfo TypeInfoOfSourceValue => typeof(Person).GetTypeInfo();
		public Type TypeOfTargetValue => typeof(string);
		public TypeInfo TypeInfoOfTargetValue => typeof(string).GetTypeInfo();
		/// <summary>
		/// Only the forward direction works: every back-conversion member below throws
		/// NotSupportedException, and CanConvertBack reports false.
		/// </summary>
		public bool CanConvert => true;
		public bool CanConvertBack => false;
		public string Convert(Person value) => value.Name;
		public string Convert(Person value, CultureInfo culture = null!, object parameter = null!) => value.Name;
		/// <summary>
		/// The untyped entry casts its argument to Person, so an argument of any other type fails
		/// with an invalid cast.
		/// </summary>
		public object ConvertObject(object value, CultureInfo culture = null!, object parameter = null!) => Convert((Person)value);
		public Person ConvertBack(string value) => throw new NotSupportedException();
		public Person ConvertBack(string value, CultureInfo culture = null!, object parameter = null!) => throw new NotSupportedException();
		public object ConvertObjectBack(object value, CultureInfo culture = null!, object parameter = null!) => throw new NotSupportedException();
		public ICoreValueConverter<string, Person> Reverse() => throw new NotSupportedException();
	}

	public static void Run(ICoreIOCFactory factory)
	{
		// The selector that Data modules are registered through sits on a bootstrapper's module registry.
		var moduleRegistry = new CoreBootstrapper().ModuleRegistry;
		// This bootstrapper is a new one and is never started. The output compares the selector's
		// ModuleRegistry with this registry by reference.
		var selector = moduleRegistry.DataFramework();

		ICoreValueConverter<Person, string> converter = new PersonNameMapper();
		// The converter is already an IDataModelMapper, so the output checks by reference whether
		// AsDataModelMapper hands back the same object.
		var mapper = converter.AsDataModelMapper();
		// Key | Explicit combines two flag values, so the second effective direction is computed
		// from a combined input rather than a single member.
		Console.WriteLine($"data: selector over the module registry = {ReferenceEquals(selector.ModuleRegistry, moduleRegistry)}; "
		                  + $"Default -> {eDataMemberMappingDirection.Default.GetEffectiveDirection()}, Key|Explicit -> {(eDataMemberMappingDirection.Key | eDataMemberMappingDirection.Explicit).GetEffectiveDirection()}; "
		                  + $"null mapper = {((ICoreValueConverter)null!).AsDataModelMapper() is null}, mapper passed through = {ReferenceEquals(mapper, converter)}, maps to {mapper.Convert(new Person("Ada"))}");
	}
}
