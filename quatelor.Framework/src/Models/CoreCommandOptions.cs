using System;

using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;

using Obsolete = System.ObsoleteAttribute;

namespace quatelor.Framework.Models;

/// <summary>Represents a state (the configuration) for command configuration.</summary>
public readonly struct CoreCommandOptions
{
	/// <summary>
	/// The default value holds UseDefault or the zero state for every field; Deconstruct turns
	/// those into the effective defaults.
	/// </summary>
	public static CoreCommandOptions Default => default;
	[@Obsolete("Will be removed in a future release.")]
	public static CoreCommandOptions Create(bool useWeakEvents, eCoreTriState useDispatcher, ICoreEnqueueOne<ICoreTask>? customDispatcher, bool validate, string? name) => new(useWeakEvents.ToTriState(), useDispatcher, customDispatcher, validate.ToTriState(), name);
	private CoreCommandOptions(eCoreTriState useWeakEvents, eCoreTriState useDispatcher, ICoreEnqueueOne<ICoreTask>? customDispatcher, eCoreTriState validate, string? name)
	{
		_useWeakEvents = useWeakEvents;
		_useDispatcher = useDispatcher;
		_customDispatcher = customDispatcher;
		_validate = validate;
		_name = name;
	}
	public void Deconstruct(out bool useWeakEvents, out eCoreTriState useDispatcher, out ICoreEnqueueOne<ICoreTask>? customDispatcher, out bool validate, out string? name)
	{
		// Weak events are on unless they were explicitly turned off, so the default state means
		// weak events.
		useWeakEvents = _useWeakEvents != eCoreTriState.False;
		useDispatcher = _useDispatcher;
		customDispatcher = _customDispatcher;
		// Validation is on only when it was explicitly turned on, so the default state means no
		// validation.
		validate = _validate == eCoreTriState.True;
		name = _name;
	}

	#pragma warning disable IDE1150 // suppress compiler logic shortcoming
	private readonly eCoreTriState _useWeakEvents;
	private readonly eCoreTriState _useDispatcher;
	private readonly ICoreEnqueueOne<ICoreTask>? _customDispatcher;
	private readonly eCoreTriState _validate;
	private readonly string? _name;
	#pragma warning restore IDE1150

	/// <summary>Specifies that a command execution subscribes to the observed event instance via weak- or non-weak event implementation.</summary>
	/// <param name="value">Determines whether to use weak events or not.</param>
	/// <returns>The <see cref="CoreCommandOptions"/>.</returns>
	public CoreCommandOptions UseWeakEvents(bool value = true) => new(value.ToTriState(), _useDispatcher, _customDispatcher, _validate, _name);
	/// <summary>Specifies that a command execution subscribes to the observed event instance via weak- or non-weak event implementation.</summary>
	/// <param name="value">Determines whether to not use weak events (<c>true</c>) or use them (<c>false</c>).</param>
	/// <returns>The <see cref="CoreCommandOptions"/>.</returns>
	public CoreCommandOptions UseStrongEvents(bool value = true) => new(value.ToTriState(true), _useDispatcher, _customDispatcher, _validate, _name);
	/// <summary>Specifies whether a command that can have one more simultaneous execution dispatchers its execution via the main dispatcher (when one is given) or calls direct.</summary>
	/// <param name="value">Determines whether to use a dispatcher or not.</param>
	/// <returns>The <see cref="CoreCommandOptions"/>.</returns>
	public CoreCommandOptions UseDispatcher(bool value = true) => new(_useWeakEvents, value.ToTriState(), default, _validate, _name);
	/// <summary>Specifies whether a command that can have one more simultaneous execution dispatchers its execution via the main dispatcher (when one is given) or calls direct.</summary>
	/// <param name="value">Determines whether to use a dispatcher (<c>false</c>) or not (<c>true</c>).</param>
	/// <returns>The <see cref="CoreCommandOptions"/>.</returns>
	public CoreCommandOptions NoDispatcher(bool value = true) => new(_useWeakEvents, value.ToTriState(true), default, _validate, _name);
	/// <summary>Specifies that a command that supports multiple simultaneous executions uses the given dispatcher.</summary>
	/// <param name="customDispatcher">The dispatcher to use.</param>
	/// <returns>The <see cref="CoreCommandOptions"/>.</returns>
	/// <exception cref="ArgumentNullException">Will be thrown if customDispatcher is null.</exception>
	public CoreCommandOptions UseDispatcher(ICoreEnqueueOne<ICoreTask> customDispatcher)
	{
		if (customDispatcher is null) throw new ArgumentNullException(nameof(customDispatcher));

		// Setting a custom dispatcher resets the dispatcher flag to the default; the plain
		// UseDispatcher overloads clear the custom dispatcher, so the two options replace each
		// other.
		return new(_useWeakEvents, eCoreTriState.UseDefault, customDispatcher, _validate, _name);
	}
	/// <summary>Gets the value defining whether the command should be validated by command creation.</summary>
	/// <param name="value"><c>true</c> the command should validate its command target on creation; <c>false</c> the command should not validate its command target on creation.</param>
	/// <returns>The <see cref="CoreCommandOptions"/>.</returns>
	public CoreCommandOptions ValidateOnCreate(bool value = true) => new(_useWeakEvents, _useDispatcher, _customDispatcher, value.ToTriState(), _name);
	/// <summary>Gets the value defining whether the command should validated by first access, so the first query or execution request.</summary>
	/// <param name="value"><c>true</c> the command should validate its command target on first request; <c>false</c> the command should not validate its command target on first request.</param>
	/// <returns>The <see cref="CoreCommandOptions"/>.</returns>
	public CoreCommandOptions ValidateOnFirstAccess(bool value = true) => new(_useWeakEvents, _useDispatcher, _customDispatcher, value.ToTriState(true), _name);
	/// <summary>Sets the name.</summary>
	/// <param name="name">The name of this instance; <c>null</c> to use <see cref="Type.Name"/>.</param>
	/// <returns>The <see cref="CoreCommandOptions"/>.</returns>
	public CoreCommandOptions WithName(string? name) => new(_useWeakEvents, _useDispatcher, _customDispatcher, _validate, name!);
	/// <summary>Clears name.</summary>
	/// <returns>The <see cref="CoreCommandOptions"/>.</returns>
	public CoreCommandOptions NoName() => new(_useWeakEvents, _useDispatcher, _customDispatcher, _validate, default);
}
