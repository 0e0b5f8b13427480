/*
 * Shared suspend and resume contract, with a flag exposing the suspended state.
 */
namespace quatelor.Framework.Models
{
  public interface ICoreActionRelayBase
  {
    bool IsSuspended { get; }

    void Suspend();

    void Resume();
  }
}
