using System;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// A token or passphrase kept as characters that are wiped on dispose.
	/// </summary>
	public interface ICoreSecureString : ICoreSecureArray<Char>
	{
	}
}
