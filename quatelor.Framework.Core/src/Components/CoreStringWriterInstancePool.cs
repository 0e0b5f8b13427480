/*
 * Pools string writers for reuse through a disposable instance pool built in the constructor, and
 * every public member forwards to that pool. Writers are created with DefaultCapacity. The pool is
 * given a prepare step that sets capacity back to that value, a recycle test that accepts only
 * writers whose capacity still equals it, and a cleanup step that clears the writer.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	public sealed class CoreStringWriterInstancePool : ICoreStringWriterInstancePool
	{
		// Constatns

		public const int DefaultCapacity = 2097152;

		// Static -> Methods

		public static CoreStringWriterInstancePool CreateInstance(
			ICoreInstancePoolFactory instancePoolFactory,
			ICoreInstanceFactory<ICoreStringWriter> stringWriterInstanceFactory)
		{
			// The static factory is the only way to reach the private constructor, so only this
			// path can supply a custom writer factory. The public constructor always uses the
			// built-in one.
			return new CoreStringWriterInstancePool(instancePoolFactory, stringWriterInstanceFactory);
		}

		// Fields

		private readonly ICoreInstancePoolDisposable<ICoreStringWriter> _instancePool;

		// Properties

		bool ICoreIsThreadSafeProperty.IsThreadSafe => _instancePool.IsThreadSafe;

		// Constructors

		[CoreIOCConstructorAttribute]
		public CoreStringWriterInstancePool(ICoreInstancePoolFactory instancePoolFactory)
			: this(instancePoolFactory, stringWriterInstanceFactory: null)
		{
		}

		private CoreStringWriterInstancePool(
			ICoreInstancePoolFactory instancePoolFactory,
			ICoreInstanceFactory<ICoreStringWriter> stringWriterInstanceFactory)
		{
			if (instancePoolFactory == null) throw new System.ArgumentNullException(nameof(instancePoolFactory));

			// When no writer factory is given, a relay factory is built whose delegate creates a
			// new CoreStringWriter with DefaultCapacity on each call.
			stringWriterInstanceFactory =
				stringWriterInstanceFactory
				?? new CoreRelayInstanceFactory<ICoreStringWriter>(
					() =>
					{
						return
							new CoreStringWriter(
								initialCapacity: DefaultCapacity);
					});

			// The chosen factory's CreateInstance is passed as a method delegate, so the factory
			// is bound once here for the life of the pool.
			_instancePool =
				instancePoolFactory.CreateInstancePoolDisposable(
					createInstanceCallback: stringWriterInstanceFactory.CreateInstance,
					maxCapacity: 0,
					prepare: x =>
					{
						// The prepare step and the recycle test both use DefaultCapacity
						// (2097152). A writer whose capacity was changed while in use therefore
						// fails the recycle test.
						x.Capacity = DefaultCapacity;
					},
					canRecycle: x => x.Capacity == DefaultCapacity,
					cleanup: x => x.Clear(),
					isThreadSafe: true);
		}

		// Methods

		// Methods -> ICoreClear

		public void Clear()
		{
			_instancePool.Clear();
		}

		// Methods -> ICoreInstancePoolBase

		public ICoreStringWriter GetInstance()
		{
			return _instancePool.GetInstance();
		}

		// Methods -> ICoreInstancePoolDisposable

		public bool Recycle(ICoreStringWriter instance)
		{
			return _instancePool.Recycle(instance);
		}

		// Methods -> ICoreInstancePoolDisposable

		public bool Recycle(
			ICoreStringWriter instance,
			NCObject a = null,
			bool autoDispose = true)
		{
			return _instancePool.Recycle(instance, a, autoDispose);
		}
	}
}
