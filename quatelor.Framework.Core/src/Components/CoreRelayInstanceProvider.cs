/*
 * Serves instances through the instance-provider base type by passing every query on to delegates
 * given at construction. Only the enumeration delegate is required. The default-instance,
 * container-version and by-type lookup delegates are optional, and a missing one gives a fixed
 * result instead: no default, version 0, or a linear scan of the enumerated instances. GetInstance
 * is built on TryGetInstance and throws when the lookup misses.
 */
namespace quatelor.Framework.Components
{
	public sealed class CoreRelayInstanceProvider<TInstance> : quatelor.Framework.Components.CoreInstanceProvider<TInstance> where TInstance : class
	{
		//*** Fields ****************************************

		private readonly System.Func<System.Collections.Generic.IEnumerable<TInstance>> _getInstances;
		private readonly System.Func<(bool success, TInstance instance)> _getDefaultInstance;
		private readonly System.Func<int> _getContainerVersion;
		private readonly System.Func<System.Type, (bool success, object instance)> _getInstance;

		//*** Properties *************************************

		// Properties -> Public

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public override int ContainerVersion => _getContainerVersion is null ? 0 : _getContainerVersion();

		//*** Constructors **********************************

		// Constructors -> Public

		public CoreRelayInstanceProvider(
			System.Func<System.Collections.Generic.IEnumerable<TInstance>> getInstances,
			System.Func<(bool success, TInstance instance)> getDefaultInstance = null,
			System.Func<int> getContainerVersion = null,
			System.Func<System.Type, (bool success, object instance)> getInstance = null)
		{
			if (getInstances is null) throw new System.ArgumentNullException(nameof(getInstances));

			_getInstances = getInstances;
			_getDefaultInstance = getDefaultInstance;
			_getContainerVersion = getContainerVersion;
			_getInstance = getInstance;
		}

		//*** Methods ***************************************

		// Methods -> Public

		public override bool TryGetDefaultInstance(
			[System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out TInstance instance)
		{
			// With no default-instance delegate there is no default, so the method returns false
			// and sets the out value to default.
			if (_getDefaultInstance is null)
			{
				instance = default;
				return false;
			}

			(var success, instance) = _getDefaultInstance();
			return success;
		}

		public override System.Collections.Generic.IEnumerable<TInstance> GetInstances()
		{
			return _getInstances();
		}

		public override object GetInstance(System.Type typeOfInstance)
		{
			if (typeOfInstance is null) throw new System.ArgumentNullException(nameof(typeOfInstance));

			if (!TryGetInstance(typeOfInstance, out var foundInstance))
				throw new quatelor.Framework.Exceptions.CoreUnknownTypeException(typeOfInstance);

			return foundInstance;
		}

		public override bool TryGetInstance(
			System.Type typeOfInstance,
			[System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out object instance)
		{
			if (typeOfInstance is null) throw new System.ArgumentNullException(nameof(typeOfInstance));

			// A supplied by-type delegate fully replaces the scan below. Its answer is returned
			// even when it reports failure, and the enumeration is not tried afterwards.
			if (_getInstance is not null)
			{
				(var success, instance) = _getInstance(typeOfInstance);
				return success;
			}

			// The scan calls the enumeration delegate again on every lookup and returns the first
			// match in enumeration order. A request for a base type or interface therefore yields
			// whichever matching instance comes first.
			foreach (var i in GetInstances())
			{
				// IsInstanceOfType also accepts subclasses and implemented interfaces, not only
				// the exact requested type.
				if (i is not null && typeOfInstance.IsInstanceOfType(i))
				{
					instance = i;
					return true;
				}
			}

			instance = null;
			return false;
		}
	}
}
