/*
 * Adds parameterless invocation and a resume that takes a flag to the suspendable relay contract.
 */
namespace quatelor.Framework.Models
{
  public interface ICoreActionRelay : ICoreActionRelayBase
  {
    void Resume(bool invoke);

    void Invoke();
  }
}
