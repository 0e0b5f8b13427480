/*
 * Hides the base Task property with a result-typed Task<TResult>.
 */
namespace quatelor.Framework.Models
{
  using System.Threading.Tasks;

  public interface ICoreAsyncTask<TResult> : ICoreAsyncTask
  {
    new Task<TResult> Task { get; }
  }
}
