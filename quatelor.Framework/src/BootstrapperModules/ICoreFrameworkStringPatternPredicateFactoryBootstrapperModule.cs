/*
 * Bootstrapper module contract for string pattern matching. It registers converters that turn LIKE
 * patterns and glob patterns into regular expressions, plus the string pattern predicate factory,
 * all in an ICoreIOCRegistry.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.Models;

namespace quatelor.Framework.BootstrapperModules
{
  public interface ICoreFrameworkStringPatternPredicateFactoryBootstrapperModule
  {
    void RegisterLikePatternToRegExPatternConverter(ICoreIOCRegistry registry);
    void RegisterGlobPatternToRegExPatternConverter(ICoreIOCRegistry registry);
    void RegisterStringPatternPredicateFactory(ICoreIOCRegistry registry);
  }
}
