using System;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a dictionary specifically designed to hold injection parameters.
	/// </para>
	/// </summary>
	public interface ICoreIOCParameterDictionary
	{
		#region Methods

		/// <summary>
		/// Matches on both name and type; returns false and leaves value unset in meaning when no
		/// entry fits.
		/// </summary>
		bool TryGetValue(string name, Type type, out object value);

		#endregion
	}
}
