/*
 * Tests that the DataFramework selector keeps its module registry, how GetEffectiveDirection
 * resolves mapping directions, and that AsDataModelMapper passes null and existing mappers
 * through. A second test calls AsDataModelMapper by reflection on fresh copies of the framework
 * assemblies and expects CoreMemberAccessNotSupportedException for a converter that would need
 * wrapping.
 */
using System.Globalization;
using System.Reflection;
using System.Runtime.Loader;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using quatelor.Framework.ValueConverters;
using Xunit;

namespace quatelor.Framework.Tests;

public class DataTests
{
	/// <summary>Stands in for a converter of the freshly loaded 001; only its identity is used.</summary>
	public class Stand : DispatchProxy
	{
		/// <summary>
		/// Any member call on the proxy throws NotSupportedException, which would fail the test's
		/// check on the inner exception type.
		/// </summary>
		protected override object? Invoke(MethodInfo? targetMethod, object?[]? args) => throw new NotSupportedException();
	}

	/// <summary>Loads 001 and 004 afresh, so CoreIOCHelper there has no resolver whatever other tests started.</summary>
	private sealed class FreshContext : AssemblyLoadContext
	{
		/// <summary>
		/// Loads the two framework assemblies from the test output folder, so this context has its
		/// own copies and static state; null leaves other names to the default context.
		/// </summary>
		protected override Assembly? Load(AssemblyName name) =>
			name.Name is "quatelor.Framework" or "quatelor.Framework.Data"
				? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"))
				: null;
	}

	/// <summary>
	/// Created once, so both assembly lookups in the test use the same copies.
	/// </summary>
	private static readonly Lazy<FreshContext> Fresh = new(() => new FreshContext());

	/// <summary>A value converter that is a model mapper already.</summary>
	private sealed class UriMapper : IDataModelMapper<Uri, string>
	{
		public Type TypeOfSourceValue => typeof(Uri);
		public TypeInfo TypeInfoOfSourceValue => typeof(Uri).GetTypeInfo();
		public Type TypeOfTargetValue => typeof(string);
		public TypeInfo TypeInfoOfTargetValue => typeof(string).GetTypeInfo();
		public bool CanConvert => true;
		public bool CanConvertBack => false;
		public string Convert(Uri value) => value.Host;
		public string Convert(Uri value, CultureInfo culture = null!, object parameter = null!) => value.Host;
		/// <summary>
		/// Casts to Uri, so a value of another type throws InvalidCastException.
		/// </summary>
		public object ConvertObject(object value, CultureInfo culture = null!, object parameter = null!) => Convert((Uri)value);
		public Uri ConvertBack(string value) => throw new NotSupportedException();
		public Uri ConvertBack(string value, CultureInfo culture = null!, object parameter = null!) => throw new NotSupportedException();
		public object ConvertObjectBack(object value, CultureInfo culture = null!, object parameter = null!) => throw new NotSupportedException();
		public ICoreValueConverter<string, Uri> Reverse() => throw new NotSupportedException();
	}

	[Fact]
	public void SelectorDirectionAndMapper()
	{
		ICoreBootstrapperModuleRegistry? moduleRegistry = null;
		DataFrameworkBootstrapperModuleSelector selector = default;
		using (TestFramework.Start(out _, x => selector = (moduleRegistry = x).DataFramework()))
		{
			Assert.Same(moduleRegistry, selector.ModuleRegistry);
		}

		Assert.Equal(eDataMemberMappingDirection.IO, eDataMemberMappingDirection.Default.GetEffectiveDirection());
		Assert.Equal(eDataMemberMappingDirection.InputOrKey, eDataMemberMappingDirection.InputOrKey.GetEffectiveDirection());
		// An undefined bit 8 alone resolves to IO, like Default; combined with Explicit and Output
		// it is dropped and the rest kept.
		Assert.Equal(eDataMemberMappingDirection.IO, ((eDataMemberMappingDirection)8).GetEffectiveDirection());
		Assert.Equal(eDataMemberMappingDirection.Explicit | eDataMemberMappingDirection.Output,
		             (eDataMemberMappingDirection.Explicit | eDataMemberMappingDirection.Output | (eDataMemberMappingDirection)8).GetEffectiveDirection());

		var mapper = new UriMapper();
		// A null converter yields null rather than throwing.
		Assert.Null(((ICoreValueConverter)null!).AsDataModelMapper());
		// An instance that already is a mapper comes back as itself through both overloads.
		Assert.Same(mapper, ((ICoreValueConverter)mapper).AsDataModelMapper());
		Assert.Same(mapper, ((ICoreValueConverter<Uri, string>)mapper).AsDataModelMapper());
	}

	[Fact]
	public void WrappingWithoutResolverThrows()
	{
		var context = Fresh.Value;
		var core = context.LoadFromAssemblyName(typeof(ICoreValueConverter).Assembly.GetName());
		var data = context.LoadFromAssemblyName(typeof(DataExtensions).Assembly.GetName());
		// Types come from the fresh copies, because the test's own typeof refers to the default
		// context and would not match the method's parameter.
		var typeOfConverter = core.GetType(typeof(ICoreValueConverter).FullName!)!;
		var asDataModelMapper = data.GetType(typeof(DataExtensions).FullName!)!.GetMethod(nameof(DataExtensions.AsDataModelMapper), [typeOfConverter])!;

		// The proxy is a converter but no mapper, so it must be wrapped; reflection wraps the
		// thrown exception in TargetInvocationException.
		var error = Assert.Throws<TargetInvocationException>(() => asDataModelMapper.Invoke(null, [DispatchProxy.Create(typeOfConverter, typeof(Stand))]));
		// Compared by name because the exception type belongs to the fresh assembly, a different
		// Type from the test's typeof.
		Assert.Equal(typeof(CoreMemberAccessNotSupportedException).FullName, error.InnerException!.GetType().FullName);
	}
}
