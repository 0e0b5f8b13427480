/*
 * Declares a fluent override of a logging event's initial parameters: every method returns the
 * same interface type, so calls such as ProductCode(1).Level(level).WithProperty(key, value) can
 * be chained. Codes, names, level, priority and link are set one per call, while properties arrive
 * through the WithProperty overloads.
 */
using quatelor.Framework.Enums;
using System;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of parameters which assist in overriding the initial parameters of a logging event.
	/// </para>
	/// </summary>
	public interface ICoreLoggingEventParametersOverride
	{
		#region Methods

		ICoreLoggingEventParametersOverride ProductCode(int productCode);

		ICoreLoggingEventParametersOverride ProductName(string productName);

		ICoreLoggingEventParametersOverride EventCode(int eventCode);

		ICoreLoggingEventParametersOverride EventName(string eventName);

		ICoreLoggingEventParametersOverride Level(eCoreLoggingLevel level);

		ICoreLoggingEventParametersOverride Priority(eCorePriority5 priority);

		ICoreLoggingEventParametersOverride EventLink(Uri eventLink);

		ICoreLoggingEventParametersOverride SkipProperties();

		ICoreLoggingEventParametersOverride WithProperty(string key, string value);

		/// <summary>
		/// Takes a named tuple, so a pair can be written inline as (key, value).
		/// </summary>
		ICoreLoggingEventParametersOverride WithProperty((string Key, string Value) property);

		ICoreLoggingEventParametersOverride WithProperty(System.Collections.Generic.KeyValuePair<string, string> property);

		/// <summary>
		/// Requires at least one pair, and further pairs go in the params array, so a call with no
		/// arguments cannot bind to this overload.
		/// </summary>
		ICoreLoggingEventParametersOverride WithProperty((string Key, string Value) property, params (string Key, string Value)[] extraProperties);

		ICoreLoggingEventParametersOverride WithProperty(System.Collections.Generic.KeyValuePair<string, string> property, params System.Collections.Generic.KeyValuePair<string, string>[] extraProperties);

		ICoreLoggingEventParametersOverride WithProperty(System.Collections.Generic.IEnumerable<(string Key, string Value)> properties);

		ICoreLoggingEventParametersOverride WithProperty(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> properties);

		#endregion
	}
}
