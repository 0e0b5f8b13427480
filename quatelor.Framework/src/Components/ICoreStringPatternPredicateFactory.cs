/*
 * Builds string predicates from a pattern and a match mode. The generic form returns a specific
 * predicate type and, being covariant in it, converts to factories of base predicate types.
 */
namespace quatelor.Framework.Components;

using quatelor.Framework.Enums;
using quatelor.Framework.Models;

public interface ICoreStringPatternPredicateFactory
{
    ICorePredicate<string> Create(string pattern, eCoreStringMatchMode mode);
}

public interface ICoreStringPatternPredicateFactory<out TPredicate> : ICoreStringPatternPredicateFactory where TPredicate : class, ICorePredicate<string>
{
    new TPredicate Create(string pattern, eCoreStringMatchMode mode);
}
