/*
 * Declares how six command shapes are built from runtime Type values: parameterless or
 * parameterized, each with no result, a single result or multiple results. Every method takes
 * connection type, command text, command type, timeout, transaction choice, isolation level and a
 * command resolver. The other five also take a mapping resolver, and each adds the parameter or
 * result types and selectors its shape needs.
 */
namespace quatelor.Framework.Components;
using System.Linq.Expressions;
using System.Data;

using quatelor.Framework.Delegates;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

[CLSCompliant(true)]
public interface IDataDbCommandFactoryAdapter
{
  /// <summary>
  /// This is the only method without a mapping resolver. Its shape has neither parameter nor result
  /// members.
  /// </summary>
  IDataDbParameterlessNoResultCommand CreateParameterlessNoResultCommand(Type typeOfConnection, string commandText, CommandType? commandType, TimeSpan? commandTimeout, eCoreTriState useTransaction, IsolationLevel? isolationLevel, procDataDbCommandResolver commandResolver);
  /// <summary>
  /// The result class type is required and the result interface type is nullable. Only the
  /// single-result forms take enforceResult.
  /// </summary>
  IDataDbParameterlessSingleResultCommand CreateParameterlessSingleResultCommand(Type typeOfConnection, string commandText, CommandType? commandType, TimeSpan? commandTimeout, eCoreTriState useTransaction, IsolationLevel? isolationLevel, procDataDbCommandResolver commandResolver, procDataMemberMappingResolver mappingResolver, Type typeOfResultClass, Type? typeOfResultInterface, CommandBehavior? commandBehavior, procDataResultResolverConfigurator resultReaderResolver, bool enforceResult, LambdaExpression? resultMemberSelector);
  /// <summary>
  /// Takes the same arguments as the single-result form, minus enforceResult.
  /// </summary>
  IDataDbParameterlessMultipleResultsCommand CreateParameterlessMultipleResultCommand(Type typeOfConnection, string commandText, CommandType? commandType, TimeSpan? commandTimeout, eCoreTriState useTransaction, IsolationLevel? isolationLevel, procDataDbCommandResolver commandResolver, procDataMemberMappingResolver mappingResolver, Type typeOfResultClass, Type? typeOfResultInterface, CommandBehavior? commandBehavior, procDataResultResolverConfigurator resultReaderResolver, LambdaExpression? resultMemberSelector);
  /// <summary>
  /// Adds the parameter class type, an optional parameter interface type and a parameter selector.
  /// It has no CommandBehavior or result reader resolver, because nothing is read back.
  /// </summary>
  IDataDbParameterizedNoResultCommand CreateParameterizedNoResultCommand(Type typeOfConnection, string commandText, CommandType? commandType, TimeSpan? commandTimeout, eCoreTriState useTransaction, IsolationLevel? isolationLevel, procDataDbCommandResolver commandResolver, procDataMemberMappingResolver mappingResolver, Type typeOfParameterClass, Type? typeOfParameterInterface, LambdaExpression? parameterMemberSelector);
  /// <summary>
  /// Takes two independent nullable selectors: one over parameter members and one over result
  /// members.
  /// </summary>
  IDataDbParameterizedSingleResultCommand CreateParameterizedSingleResultCommand(Type typeOfConnection, string commandText, CommandType? commandType, TimeSpan? commandTimeout, eCoreTriState useTransaction, IsolationLevel? isolationLevel, procDataDbCommandResolver commandResolver, procDataMemberMappingResolver mappingResolver, Type typeOfParameterClass, Type? typeOfParameterInterface, Type typeOfResultClass, Type? typeOfResultInterface, CommandBehavior? commandBehavior, procDataResultResolverConfigurator resultReaderResolver, bool enforceResult, LambdaExpression? parameterMemberSelector, LambdaExpression? resultMemberSelector);
  /// <summary>
  /// Takes the same arguments as the parameterized single-result form, minus enforceResult.
  /// </summary>
  IDataDbParameterizedMultipleResultsCommand CreateParameterizedMultipleResultCommand(Type typeOfConnection, string commandText, CommandType? commandType, TimeSpan? commandTimeout, eCoreTriState useTransaction, IsolationLevel? isolationLevel, procDataDbCommandResolver commandResolver, procDataMemberMappingResolver mappingResolver, Type typeOfParameterClass, Type? typeOfParameterInterface, Type typeOfResultClass, Type? typeOfResultInterface, CommandBehavior? commandBehavior, procDataResultResolverConfigurator resultReaderResolver, LambdaExpression? parameterMemberSelector, LambdaExpression? resultMemberSelector);
}
