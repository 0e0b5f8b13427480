using System;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Provides a factory for creating <see cref="quatelor.Framework.Fluent.ICoreIOCRegistrationInitiator"/> instances.
/// </summary>
public sealed class CoreIOCRegistrationFactory : ICoreIOCRegistrationFactory
{
	private readonly ICoreReflectionHelper _reflectionHelper;

	/// <summary>
	/// Initializes a new instance of the <see cref="CoreIOCRegistrationFactory"/> class.
	/// </summary>
	/// <param name="reflectionHelper">The <see cref="ICoreReflectionHelper"/> passed to the generic registration initiators.</param>
	public CoreIOCRegistrationFactory(ICoreReflectionHelper reflectionHelper)
	{
		// Stored as given and shared by every generic initiator this factory creates.
		_reflectionHelper = reflectionHelper;
	}

	/// <inheritdoc />
	public quatelor.Framework.Fluent.ICoreIOCRegistrationInitiator CreateInitiator(ICoreIOCRegistrationAdapter adapter)
	{
		if (adapter == null)
		{
			throw new ArgumentNullException(nameof(adapter));
		}

		return new CoreIOCRegistrationInitiator(adapter);
	}

	/// <inheritdoc />
	public quatelor.Framework.Fluent.ICoreIOCGenericRegistrationInitiator CreateInitiator(ICoreIOCGenericRegistrationAdapter adapter)
	{
		// The adapter is checked here so that a missing one fails at this call, naming the
		// caller's parameter, before any initiator is built.
		if (adapter == null)
		{
			throw new ArgumentNullException(nameof(adapter));
		}

		// Only the generic initiator receives the reflection helper; the plain initiator on the
		// other overload is built from the adapter alone.
		return new CoreIOCGenericRegistrationInitiator(adapter, _reflectionHelper);
	}
}
