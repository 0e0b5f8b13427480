/*
 * Exposes the underlying Task of a framework task object.
 */
namespace quatelor.Framework.Models
{
  using System.Threading.Tasks;

  public interface ICoreAsyncTask : ICoreTask
  {
    Task Task { get; }
  }
}
