/*
 * Disposable contract adding only a parameterless Invoke.
 */
namespace quatelor.Framework.Models {
  public interface ICoreDebouncer: ICoreDisposable {
    void Invoke();
  } // ICoreDebouncer
}// quatelor.Framework.Models
