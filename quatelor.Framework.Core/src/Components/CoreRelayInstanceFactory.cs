/*
 * Wraps a delegate as an instance factory: the constructor rejects a null delegate, and each
 * CreateInstance call invokes it once and returns its result, so any caching or sharing of
 * instances depends on the delegate.
 */
namespace quatelor.Framework.Components
{
	public sealed class CoreRelayInstanceFactory<TInstance> : quatelor.Framework.Components.CoreInstanceFactory<TInstance>
	{
		//*** Fields ****************************************

		private readonly System.Func<TInstance> _instanceFactory;

		//*** Constructors **********************************

		// Constructors -> Public

		public CoreRelayInstanceFactory(
			System.Func<TInstance> instanceFactory)
		{
			if (instanceFactory is null) throw new System.ArgumentNullException(nameof(instanceFactory));

			_instanceFactory = instanceFactory;
		}

		//*** Methods ***************************************

		// Methods -> Public

		public override TInstance CreateInstance()
		{
			return _instanceFactory();
		}
	}
}
