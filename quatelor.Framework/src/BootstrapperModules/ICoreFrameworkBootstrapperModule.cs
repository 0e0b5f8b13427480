namespace quatelor.Framework.BootstrapperModules
{
  /// <summary>
  /// The module that registers every core framework module.
  /// </summary>
  public interface ICoreFrameworkBootstrapperModule
  {
  }
}
