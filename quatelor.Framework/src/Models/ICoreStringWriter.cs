using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <summary>
/// A reusable writer into a <see cref="System.Text.StringBuilder"/> whose text can be copied to a
/// stream in a given encoding.
/// </summary>
public interface ICoreStringWriter : IDisposable, ICoreCapacity, ICoreClear
{
	new int Capacity { get; set; }

	StringBuilder StringBuilder { get; }

	void CopyTo(Stream stream, Encoding encoding);

	Task CopyToAsync(Stream stream, Encoding encoding, CancellationToken cancellationToken);
}
