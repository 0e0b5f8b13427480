/*
 * Parameterized relay: invoke and resume both take a contravariant argument.
 */
namespace quatelor.Framework.Models
{
  public interface ICoreActionRelay<in TParameter> : ICoreActionRelayBase
  {
    void Resume(TParameter parameter);

    void Invoke(TParameter parameter);
  }
}
