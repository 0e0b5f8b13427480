using System;
using System.Collections.Concurrent;
using System.Reflection;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Helpers
{
	/// <summary>
	/// Defines static helpers and extensions for use with <see cref="global::System.Activator"/>.
	/// </summary>
	public static class CoreActivatorExtensions
	{
		/// <summary>
		/// Default values are cached per type, since each value type otherwise needs a reflection
		/// call to create one.
		/// </summary>
		private static readonly ConcurrentDictionary<Type, object?> _defaultValueByType = new ConcurrentDictionary<Type, object?>();

		/// <summary>
		/// Creates an instance of the type whose constructor most closely matches the specified array of arguments.
		/// </summary>
		/// <param name="typeOfInstance">the type of instance to create</param>
		/// <param name="parameters">an array with the constructor parameters</param>
		/// <returns>the created instance</returns>
		/// <exception cref="global::System.ArgumentNullException"><paramref name="typeOfInstance"/> is <see langword="null"/></exception>
		/// <exception cref="CoreInvalidOperationException">no instance could be created</exception>
		public static Object CreateInstance(this Type typeOfInstance, params Object?[]? parameters)
		{
			if (typeOfInstance == null)
			{
				throw new ArgumentNullException(nameof(typeOfInstance));
			}
			return CreateInstanceInternal(typeOfInstance, parameters) ?? throw new CoreInvalidOperationException(typeof(CoreActivatorExtensions), nameof(CreateInstance));
		}

		/// <summary>
		/// Creates an instance of the type using its parameterless constructor.
		/// </summary>
		/// <param name="typeOfInstance">the type of instance to create</param>
		/// <returns>the created instance</returns>
		/// <exception cref="ArgumentNullException"><paramref name="typeOfInstance"/> is <see langword="null"/></exception>
		/// <exception cref="CoreInvalidOperationException">no instance could be created</exception>
		public static Object CreateInstance(this Type typeOfInstance)
		{
			if (typeOfInstance == null)
			{
				throw new ArgumentNullException(nameof(typeOfInstance));
			}
			return CreateInstanceInternal(typeOfInstance, null) ?? throw new CoreInvalidOperationException(typeof(CoreActivatorExtensions), nameof(CreateInstance));
		}

		/// <summary>
		/// Non public constructors are included, so types with private or internal constructors can
		/// be created too.
		/// </summary>
		private static object? CreateInstanceInternal(Type typeOfInstance, Object?[]? parameters)
		{
			// A null parameter array selects the parameterless constructor.
			return
				Activator.CreateInstance(typeOfInstance,
					BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
					null, parameters, null);
		}

		/// <summary>
		/// Gets the default value for the specified type.
		/// </summary>
		/// <param name="typeOfValue">type of value to retrieve the default value</param>
		/// <returns>the default value of the type</returns>
		/// <exception cref="ArgumentNullException"><paramref name="typeOfValue"/> is <see langword="null"/></exception>
		public static Object? GetDefaultValue(this Type typeOfValue)
		{
			if (typeOfValue == null)
			{
				throw new ArgumentNullException(nameof(typeOfValue));
			}
			return _defaultValueByType.GetOrAdd(typeOfValue, CreateDefaultValue);
		}

		private static object? CreateDefaultValue(Type typeOfValue)
		{
			// Only non nullable value types get a boxed instance, for example 0 for int; reference
			// types and Nullable types give null.
			return typeOfValue.IsValueType && Nullable.GetUnderlyingType(typeOfValue) == null
				? Activator.CreateInstance(typeOfValue)!
				: null;
		}
	}
}
