/*
 * Wraps a thread-safe disposable instance pool of stream segments and forwards every member to it.
 * The pool can be built in two ways: the IOC constructor takes a stream factory, and the static
 * CreateInstance method takes a segment instance factory. Both ways use the same cleanup step, so
 * a recycled segment behaves the same whichever way the pool was built.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	/// <summary>
	/// Thread-safe pool of stream segments; segments are cleared when released so they return
	/// without a base stream.
	/// </summary>
	public sealed class CoreStreamSegmentInstancePool : ICoreStreamSegmentInstancePool
	{
		// Static -> Methods

		public static CoreStreamSegmentInstancePool CreateInstance(
			ICoreInstancePoolFactory instancePoolFactory,
			ICoreInstanceFactory<ICoreStreamSegment> streamSegmentInstanceFactory)
		{
			return
				new CoreStreamSegmentInstancePool(
					instancePoolFactory,
					streamSegmentInstanceFactory);
		}

		/// <summary>
		/// Used as the cleanup delegate by both constructors.
		/// </summary>
		private static void Cleanup(ICoreStreamSegment instance)
		{
			instance.Clear();
		}

		// Fields

		private readonly ICoreInstancePoolDisposable<ICoreStreamSegment> _instancePool;
		
		// Properties

		bool ICoreIsThreadSafeProperty.IsThreadSafe => _instancePool.IsThreadSafe;

		// Constructors

		[CoreIOCConstructorAttribute]
		public CoreStreamSegmentInstancePool(
			ICoreInstancePoolFactory instancePoolFactory,
			ICoreStreamFactory streamFactory)
		{
			if (instancePoolFactory == null) throw new System.ArgumentNullException(nameof(instancePoolFactory));
			if (streamFactory == null) throw new System.ArgumentNullException(nameof(streamFactory));

			// CreateSegment is called with default arguments. Both UseDefault flags resolve to
			// read and write access, so the both-off check in the factory cannot fail here.
			_instancePool =
				instancePoolFactory.CreateInstancePoolDisposable(
					createInstanceCallback: () => streamFactory.CreateSegment(),
					maxCapacity: 0,
					prepare: null,
					canRecycle: null,
					cleanup: Cleanup,
					isThreadSafe: true);
		}

		/// <summary>
		/// Reached only through CreateInstance. The caller supplies its own segment factory instead
		/// of a stream factory.
		/// </summary>
		private CoreStreamSegmentInstancePool(
			ICoreInstancePoolFactory instancePoolFactory,
			ICoreInstanceFactory<ICoreStreamSegment> streamSegmentInstanceFactory)
		{
			if (instancePoolFactory == null) throw new System.ArgumentNullException(nameof(instancePoolFactory));
			if (streamSegmentInstanceFactory == null) throw new System.ArgumentNullException(nameof(streamSegmentInstanceFactory));

			_instancePool =
				instancePoolFactory.CreateInstancePoolDisposable(
					createInstanceCallback: streamSegmentInstanceFactory.CreateInstance,
					maxCapacity: 0,
					prepare: null,
					canRecycle: null,
					cleanup: Cleanup,
					isThreadSafe: true);
		}

		// Methods

		// Methods -> ICoreClear

		public void Clear()
		{
			_instancePool.Clear();
		}

		// Methods -> ICoreInstancePoolBase

		public ICoreStreamSegment GetInstance()
		{
			return _instancePool.GetInstance();
		}

		// Methods -> ICoreInstancePoolDisposable

		public bool Recycle(ICoreStreamSegment instance)
		{
			return _instancePool.Recycle(instance);
		}

		// Methods -> ICoreInstancePoolDisposable

		public bool Recycle(
			ICoreStreamSegment instance,
			NCObject a = null,
			bool autoDispose = true)
		{
			// The a and autoDispose arguments pass through unchanged. The single-argument overload
			// leaves these choices to the inner pool.
			return _instancePool.Recycle(instance, a, autoDispose);
		}
	}
}
