namespace quatelor.Framework.Components;

using quatelor.Framework.Enums;
using quatelor.Framework.Models;

/// <summary>
/// Provides access to LocalDB tooling and management operations.
/// </summary>
[CLSCompliant(true)]
public interface IDataLocalDbAccessor : IDataLocalDbInstallationInfo
{
  /// <summary>
  /// Lists all instance names that exist in the local LocalDB installation.
  /// </summary>
  IReadOnlyList<string> GetInstances();

  /// <summary>
  /// Gets information for the specified LocalDB instance.
  /// </summary>
  /// <param name="instanceName">LocalDB instance name.</param>
  /// <returns>Information for the specified instance.</returns>
  IDataLocalDbInstanceInfo GetInstanceInfo(string instanceName);

  /// <summary>
  /// Creates the specified LocalDB instance.
  /// </summary>
  /// <param name="instanceName">LocalDB instance name.</param>
  void CreateInstance(string instanceName);

  /// <summary>
  /// Deletes the specified LocalDB instance.
  /// </summary>
  /// <param name="instanceName">LocalDB instance name.</param>
  /// <param name="context">Tracing context (optional).</param>
  /// <param name="killProcessIfRunning">
  /// <see langword="true"/> to terminate the instance process when it is still running;
  /// otherwise <see langword="false"/>.
  /// </param>
  void DeleteInstance(string instanceName, NCObject? context = default, bool killProcessIfRunning = false);

  /// <summary>
  /// Starts the specified LocalDB instance.
  /// </summary>
  /// <param name="instanceName">LocalDB instance name.</param>
  /// <param name="context">Tracing context (optional).</param>
  /// <param name="createIfNotExits">
  /// <see langword="true"/> to create the instance when it does not exist;
  /// otherwise <see langword="false"/>.
  /// </param>
  void StartInstance(string instanceName, NCObject? context = default, bool createIfNotExits = false);

  /// <summary>
  /// Stops the specified LocalDB instance according to the supplied shutdown mode.
  /// </summary>
  /// <param name="instanceName">LocalDB instance name.</param>
  /// <param name="shutdownMode">
  /// Shutdown mode; the default is <see cref="eDataLocalDbShutdownMode.Shutdown"/>.
  /// </param>
  /// <param name="timeout">Timeout (optional).</param>
  void StopInstance(string instanceName, eDataLocalDbShutdownMode shutdownMode = eDataLocalDbShutdownMode.Shutdown, TimeSpan? timeout = default);

  /// <summary>
  /// Composes a connection string for the specified LocalDB instance.
  /// </summary>
  /// <param name="instanceName">LocalDB instance name.</param>
  /// <returns>Connection string for the specified instance.</returns>
  string BuildConnectionString(string instanceName);
}
