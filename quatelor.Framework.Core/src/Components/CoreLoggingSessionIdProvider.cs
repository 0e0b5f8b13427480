using System;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Components
{
  /// <summary>
  /// Class CoreLoggingSessionIdProvider.
  /// Implements the <see cref="ICoreLoggingSessionIdProvider"/>
  /// </summary>
  /// <seealso cref="ICoreLoggingSessionIdProvider"/>
  public sealed class CoreLoggingSessionIdProvider : ICoreLoggingSessionIdProvider
  {
    private readonly ICoreRandomDataProvider _randomDataProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="CoreLoggingSessionIdProvider" /> class.
    /// </summary>
    /// <param name="randomDataProvider">The random data provider.</param>
    /// <exception cref="ArgumentNullException"><paramref name="randomDataProvider"/>== <see langword="null" />.</exception>
    public CoreLoggingSessionIdProvider(ICoreRandomDataProvider randomDataProvider)
    {
      if (randomDataProvider is null)
        throw new ArgumentNullException(nameof(randomDataProvider));
      _randomDataProvider = randomDataProvider;
    }

    /// <summary>
    /// Generates the unique session identifier.
    /// Implements the <see cref="ICoreLoggingSessionIdProvider.GenerateSessionId" />
    /// </summary>
    /// <returns>The newly generated unique logging context id.</returns>
    public string GenerateSessionId()
    {
      // The D format gives the hyphenated 36-character GUID form without braces.
      return $"{_randomDataProvider.GenerateNonEmptyGuid():D}";
    }
  }
}
