using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <summary>Represents a state (the configuration) for event configuration.</summary>
public struct CoreEventOptions : ICoreIsThreadSafeProperty, ICoreEventImplementationProperty
{
	/// <summary>
	/// These constants match the zero state: Weak must remain the zero value of the enum for
	/// default instances to agree.
	/// </summary>
	public const eCoreEventImplementation DefaultImplementation = eCoreEventImplementation.Weak;
	public const bool DefaultIsThreadSafe = true;

	public static CoreEventOptions Default => default;
	/// <summary>
	/// The flag is stored negated so that a default instance, with every field zero, counts as
	/// thread safe.
	/// </summary>
	public bool IsThreadSafe => !_isNonThreadSafe;
	private eCoreEventImplementation _implementation;
	public eCoreEventImplementation EventImplementation
	{
		readonly get => _implementation;
		private set => _implementation = value;
	}

	private bool _isNonThreadSafe;

	/// <summary>
	/// This sets the same values as the default instance, so new() and default behave alike.
	/// </summary>
	public CoreEventOptions() : this(true, eCoreEventImplementation.Weak) { }
	public CoreEventOptions(bool isThreadSafe, eCoreEventImplementation implementation)
	{
		_isNonThreadSafe = !isThreadSafe;
		EventImplementation = implementation;
	}

	/// <summary>Gets the state for a thread safe implementation.</summary>
	/// <returns>The <see cref="CoreEventOptions"/> implementation.</returns>
	public CoreEventOptions ThreadSafe()
	{
		// This is a mutable struct that returns a copy of itself; the changes are kept only when
		// the result is assigned or the instance is a variable, and are lost on a readonly field.
		_isNonThreadSafe = false;
		return this;
	}
	/// <summary>Gets the state for a thread safe (true) or non thread safe (false) implementation.</summary>
	/// <param name="isThreadSafe">Whether the implementation is thread safe or not.</param>
	/// <returns>The <see cref="CoreEventOptions"/> implementation.</returns>
	public CoreEventOptions ThreadSafe(bool isThreadSafe)
	{
		_isNonThreadSafe = !isThreadSafe;
		return this;
	}
	/// <summary>Gets the state for a non thread safe implementation.</summary>
	/// <returns>The <see cref="CoreEventOptions"/> implementation.</returns>
	public CoreEventOptions NonThreadSafe()
	{
		_isNonThreadSafe = true;
		return this;
	}
	/// <summary>Gets the state for a weak event implementation.</summary>
	/// <returns>The <see cref="CoreEventOptions"/> implementation.</returns>
	public CoreEventOptions Weak()
	{
		EventImplementation = eCoreEventImplementation.Weak;
		return this;
	}
	/// <summary>Gets the state for a weak (true) or strong (false) event implementation.</summary>
	/// <param name="useWeakEvents">Whether the implementation uses weak events or not.</param>
	/// <returns>The <see cref="CoreEventOptions"/> implementation.</returns>
	public CoreEventOptions Weak(bool useWeakEvents)
	{
		EventImplementation = useWeakEvents ? eCoreEventImplementation.Weak : eCoreEventImplementation.Strong;
		return this;
	}
	/// <summary>Gets the state for a strong event implementation.</summary>
	/// <returns>The <see cref="CoreEventOptions"/> implementation.</returns>
	public CoreEventOptions Strong()
	{
		EventImplementation = eCoreEventImplementation.Strong;
		return this;
	}
	/// <summary>Gets the state for a strong (true) or weak (false) event implementation.</summary>
	/// <param name="useStrongEvents">Whether the implementation uses strong events or not.</param>
	/// <returns>The <see cref="CoreEventOptions"/> implementation.</returns>
	public CoreEventOptions Strong(bool useStrongEvents)
	{
		EventImplementation = useStrongEvents ? eCoreEventImplementation.Strong : eCoreEventImplementation.Weak;
		return this;
	}
}
