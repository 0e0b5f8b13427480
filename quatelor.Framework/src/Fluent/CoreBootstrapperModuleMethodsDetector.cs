/*
 * Finds instance methods on a captured object whose signatures match a bootstrapper delegate type,
 * and returns them as delegates bound to that object. RegisterMethods and InitializeMethods both
 * forward the object and the caller's visibility flags to one generic reflection scan, and differ
 * only in the delegate type they match. The scan is a lazy iterator, so reflection runs only when
 * the returned sequence is enumerated, and runs again on each enumeration.
 */
using System.Collections;
using System.Reflection;
using quatelor.Framework.Components;
using quatelor.Framework.Delegates;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Fluent;

[Obsolete("Will be removed in a future release.")]
public sealed class CoreBootstrapperModuleMethodsDetector<TInstance> : ICoreBootstrapperModuleMethodsDetector
    where TInstance : class
{
    private readonly TInstance _instance;

    /// <summary>
    /// Yields a bound delegate for each candidate that passes the visibility filter and matches
    /// TMethod's Invoke signature exactly, in the order reflection lists the methods.
    /// </summary>
    private static IEnumerable<TMethod> AutoDetectMethods<TMethod>(TInstance instance, bool publicMethods, bool internalMethods, bool privateMethods)
        where TMethod : Delegate
    {
        var typeOfMethod = typeof(TMethod);
        // A delegate type's Invoke method carries its signature. If the lookup fails, the
        // framework's invalid-operation exception is thrown on the first MoveNext, not when the
        // sequence is created.
        var typeOfMethodInvokeMethod = typeOfMethod.GetMethod(nameof(Action.Invoke), BindingFlags.Instance | BindingFlags.Public) ?? throw new CoreInvalidOperationException(typeof(CoreBootstrapperModule), nameof(AutoDetectMethods));
        var expectedReturnType = typeOfMethodInvokeMethod.ReturnType;
        var expectedParameters = typeOfMethodInvokeMethod.GetParameters();
        var numberOfParameters = expectedParameters.Length;
        // Reads typeof(TInstance), not instance.GetType(), so methods that exist only on a more
        // derived runtime type are never candidates. DeclaredOnly is not set, so inherited public
        // and protected instance methods are included.
        var possibleMethods = typeof(TInstance).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        foreach (var possibleMethod in possibleMethods)
        {
            // Public methods need publicMethods and private methods need privateMethods. Any other
            // access level, such as internal, protected or their combinations, needs
            // internalMethods. With the defaults (true, false, false), only public methods pass.
            if (!possibleMethod.IsPublic || publicMethods)
                if (!possibleMethod.IsPrivate || privateMethods)
                    if (possibleMethod == null || possibleMethod.IsPublic || possibleMethod.IsPrivate || internalMethods)
                        if (possibleMethod.ReturnType == expectedReturnType)
                        {
                            var parameters = possibleMethod.GetParameters();
                            if (parameters.Length == numberOfParameters)
                            {
                                var parametersMatch = true;
                                for (var parameterIterator = 0; parameterIterator < numberOfParameters; parameterIterator++)
                                {
                                    var leftParameter = expectedParameters[parameterIterator];
                                    var rightParameter = parameters[parameterIterator];
                                    // Parameters are compared by position on exact type and on the
                                    // in and out flags, and the first mismatch stops the loop. The
                                    // return type was already required to be identical, so a
                                    // method returning a derived type is rejected.
                                    if (leftParameter.ParameterType != rightParameter.ParameterType || leftParameter.IsIn != rightParameter.IsIn || leftParameter.IsOut != rightParameter.IsOut)
                                    {
                                        parametersMatch = false;
                                        break;
                                    }
                                }
                                if (parametersMatch)
                                {
                                    TMethod method;
                                    try
                                    {
                                        // If CreateDelegate throws for any reason, that candidate
                                        // is skipped silently and the rest of the sequence still
                                        // follows.
                                        method = (TMethod)possibleMethod.CreateDelegate(typeOfMethod, instance);
                                    }
                                    catch
                                    {
                                        continue;
                                    }
                                    yield return method;
                                }
                            }
                        }
        }
    }

    public CoreBootstrapperModuleMethodsDetector(TInstance instance)
    {
        if (instance == null)
            throw new ArgumentNullException(nameof(instance));
        _instance = instance;
    }

    /// <summary>
    /// Runs the same scan as InitializeMethods; with the default flags, only public methods are
    /// returned.
    /// </summary>
    public IEnumerable<procBootstrapperRegister> RegisterMethods(NCObject marker = null,
        bool publicMethods = true, bool internalMethods = false, bool privateMethods = false)
    {
        return AutoDetectMethods<procBootstrapperRegister>(_instance, publicMethods, internalMethods, privateMethods);
    }

    public IEnumerable<procBootstrapperInitialize> InitializeMethods(NCObject marker = null,
        bool publicMethods = true, bool internalMethods = false, bool privateMethods = false)
    {
        return AutoDetectMethods<procBootstrapperInitialize>(_instance, publicMethods, internalMethods, privateMethods);
    }
}
