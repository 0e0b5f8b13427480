using System;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// Array of secret values that is wiped on dispose, and on finalization unless that is
	/// skipped.
	/// </summary>
	public interface ICoreSecureArray<TValue> : IDisposable where TValue : struct
	{
		/// <summary>
		/// Never null; zeroed once disposed.
		/// </summary>
		TValue[] Value { get; }

		void SkipDisposeOnFinalize();
	}
}
