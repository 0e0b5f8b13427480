/*
 * Builds a singleton by invoking a user delegate once, on the first Resolve, through a
 * Lazy<TClass> in the default thread-safe mode. The delegate either takes no argument or receives
 * the factory given at construction rather than any caller's factory. A null result throws, and
 * because the Lazy caches exceptions thrown by its delegate, that failure or any other delegate
 * failure is rethrown on every later Resolve. No lifetime tracking happens here.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Models
{
	[SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Symmetry.")]
	internal sealed class CoreIOCSingletonRelayInstanceResolver<
		TInterface,
		[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors
		                                | DynamicallyAccessedMemberTypes.NonPublicConstructors)]

		TClass> : CoreIOCExplicitFactoryScopeResolver<TInterface, TClass>
		where TInterface : class
		where TClass : class, TInterface
	{
		#region [Fields: Private]
		private readonly CoreIOCFactory     _factory;
		private readonly Delegate           _instanceFactory;
		private readonly Lazy<TClass>       _instance;
		#endregion

		#region [C'tor/D'tor]
		internal CoreIOCSingletonRelayInstanceResolver(CoreIOCFactory factory, Func<ICoreIOCFactory, TClass> instanceFactory)
			: this(factory, (Delegate)instanceFactory) { }

		internal CoreIOCSingletonRelayInstanceResolver(CoreIOCFactory factory, Func<TClass> instanceFactory)
			: this(factory, (Delegate)instanceFactory) { }

		private CoreIOCSingletonRelayInstanceResolver(CoreIOCFactory factory, Delegate instanceFactory)
		{
			_factory = factory;
			_instanceFactory = instanceFactory;
			_instance = new Lazy<TClass>(GetInstance);
		}
		#endregion

		#region [Methods: Internal]
		internal override TClass Resolve() => _instance.Value;
		#endregion

		#region [Methods: Private]
		private TClass GetInstance()
		{
			// The stored delegate is one of the two Func shapes from the internal constructors;
			// any other type throws CoreInvalidOperationException.
			TClass? result = _instanceFactory switch
			{
				Func<ICoreIOCFactory, TClass> instanceFactory => instanceFactory(_factory),
				Func<TClass> instanceFactory => instanceFactory(),
				_ => throw new CoreInvalidOperationException(this, new CoreTypeNotSupportedException(_instanceFactory.GetType()))
			};

			return result ?? throw new CoreIOCInstanceFactoryReturnedNullException();
		}
		#endregion
	}
}
