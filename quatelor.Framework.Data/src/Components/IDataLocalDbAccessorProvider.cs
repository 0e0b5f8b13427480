namespace quatelor.Framework.Components;

using quatelor.Framework.Models;

/// <summary>
/// Provides access to LocalDB accessors available for the current machine and installation.
/// </summary>
[CLSCompliant(true)]
public interface IDataLocalDbAccessorProvider
{
  /// <summary>
  /// Indicates whether LocalDB is supported on the current platform.
  /// </summary>
  bool IsPlatformSupported { get; }

  /// <summary>
  /// Lists the available LocalDB installations known to the provider.
  /// </summary>
  IReadOnlyList<IDataLocalDbInstallationInfo> GetInstallationInfos();

  /// <summary>
  /// Gets an accessor for the default LocalDB installation.
  /// </summary>
  /// <returns>Owner token providing the requested accessor.</returns>
  ICoreOwnerToken<IDataLocalDbAccessor> GetAccessor();

  /// <summary>
  /// Gets an accessor for the specified LocalDB version.
  /// </summary>
  /// <param name="version">Requested LocalDB version.</param>
  /// <returns>Owner token providing the requested accessor.</returns>
  ICoreOwnerToken<IDataLocalDbAccessor> GetAccessor(Version version);
}
