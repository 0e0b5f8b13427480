/*
 * Turns a Type into a readable C#-style name. Keyword aliases come from a fixed table, and generic
 * and nested types are rebuilt recursively: the namespace or declaring type, then the name without
 * its arity suffix, then the type's own generic arguments in angle brackets. Other types fall back
 * to Type.ToString. Names are built in StringBuilders taken from a small static pool. The pool is
 * guarded by a compare-exchange spin lock that is held only while a builder is popped or pushed.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading;

namespace quatelor.Framework.Helpers
{
    /// <summary>
    /// Class CorePrettierNameHelper.
    /// </summary>
    [PublicAPI]
    public static class CorePrettierNameHelper
    {
        #region NonShared

        /// <summary>
        /// Lock flag values, and the capacity each pooled StringBuilder is created with and must
        /// still report when it is returned.
        /// </summary>
        private const int NoLock = 0;
        private const int Locked = 1;
        private const int StringBuilderCapacity = 4096;

        #endregion

        #region ReadOnly

        /// <summary>
        /// Upper bound on pooled builders, set to the processor count in the static constructor.
        /// </summary>
        private static readonly int StringBuilderPoolCapacity;
        /// <summary>
        /// Keyword-alias lookup, consulted for the whole type and again for every generic argument.
        /// </summary>
        private static readonly Dictionary<Type, string> _shortTypeNameByType;
        private static readonly Stack<StringBuilder> _stringBuilderPool;

        #endregion

        #region Mutable

        /// <summary>
        /// Guards _stringBuilderPool: 0 means free and 1 means held, and it is changed only by
        /// compare-exchange.
        /// </summary>
        private static int _stringBuilderPoolLockFlag;

        #endregion

        #region Constructors

        static CorePrettierNameHelper()
        {
            StringBuilderPoolCapacity = Environment.ProcessorCount;
            // ToDictionary throws on a duplicate key, so a type listed twice in
            // GetShortTypeNameMappings would make type initialisation fail.
            _shortTypeNameByType = GetShortTypeNameMappings().ToDictionary(x => x.Type, x => x.ShortTypeName);
            _stringBuilderPool = new(StringBuilderPoolCapacity);
            _stringBuilderPoolLockFlag = NoLock;
        }

        #endregion

        #region Helpers

        private static IEnumerable<(Type Type, string ShortTypeName)> GetShortTypeNameMappings()
        {
            yield return ( typeof( bool ), "bool" );
            yield return ( typeof( byte ), "byte" );
            yield return ( typeof( sbyte ), "sbyte" );
            yield return ( typeof( short ), "short" );
            yield return ( typeof( ushort ), "ushort" );
            yield return ( typeof( int ), "int" );
            yield return ( typeof( uint ), "uint" );
            yield return ( typeof( long ), "long" );
            yield return ( typeof( ulong ), "ulong" );
            yield return ( typeof( float ), "float" );
            yield return ( typeof( double ), "double" );
            yield return ( typeof( decimal ), "decimal" );
            yield return ( typeof( char ), "char" );
            yield return ( typeof( string ), "string" );
            yield return ( typeof( object ), "object" );
            yield return ( typeof( void ), "void" );
            yield return ( typeof( nint ), "nint" );
            yield return ( typeof( nuint ), "nuint" );
        }

        /// <summary>
        /// Returns the bare name for a generic parameter, a rebuilt name for generic and nested
        /// types, and Type.ToString for everything else. For example, typeof(int) gives "int" and
        /// typeof(int[]) gives "System.Int32[]".
        /// </summary>
        [return: NotNullIfNotNull("type")]
        public static string? ToPrettierString(this Type? type)
        {
            if (type == null)
            {
                return null;
            }

            try
            {
                if (_shortTypeNameByType.TryGetValue(type, out var simpleTypeName))
                {
                    return simpleTypeName;
                }

                // Example: Dictionary<string, List<int>> becomes
                // "System.Collections.Generic.Dictionary<string,
                // System.Collections.Generic.List<int>>": namespace, dot, the name with "`2" cut
                // off, then each argument rendered recursively.
                if (type.IsGenericType || type.IsNested)
                {
                    var stringBuilder = GetStringBuilder();

                    try
                    {
                        AppendPrettierTypeName(stringBuilder, type);

                        return stringBuilder.ToString();
                    }
                    finally
                    {
                        // Recycling in finally returns the builder to the pool even when building
                        // the name throws.
                        RecycleStringBuilder(stringBuilder);
                    }
                }

                if (type.IsGenericParameter)
                {
                    return type.Name;
                }
            }
            catch
            {
            }
            
            // Reached by types not handled above, and whenever reflection during the rebuild
            // throws, such as MakeGenericType, because the empty catch falls through to here.
            return type.ToString();
        }

        /// <summary>
        /// Recursive step shared by the top-level call and by every generic argument, so arguments
        /// also get keyword aliases and nested-type handling.
        /// </summary>
        private static void AppendPrettierTypeName(StringBuilder sb, Type type)
        {
            if (_shortTypeNameByType.TryGetValue(type, out var simpleTypeName))
            {
                sb.Append( simpleTypeName );

                return;
            }

            if (type.IsGenericParameter)
            {
                sb.Append( type.Name );
            }
            else
            {
                AppendTypeName(sb, type);
                AppendGenericArguments(sb, type);
            }
        }

        private static void AppendTypeName(StringBuilder sb, Type type)
        {
            var initialSbLength = sb.Length;
            var isNamespaceRequired = true;

            // A nested type is prefixed by its rendered declaring type instead of a namespace.
            if (type.IsNested)
            {
                var declaringType = type.DeclaringType;

                if (declaringType != null)
                {
                    // For a nested generic type, reflection lists the outer type's arguments
                    // first, and DeclaringType is the open definition. For
                    // Ns.Outer<int>.Inner<string> the arguments are [int, string], so Outer`1 is
                    // closed with [int] and rendered as "Ns.Outer<int>".
                    if (type.IsGenericType && declaringType.IsGenericTypeDefinition)
                    {
                        declaringType = declaringType.MakeGenericType(type.GetGenericArguments().Take(declaringType.GetGenericArguments().Length).ToArray());
                    }

                    AppendPrettierTypeName(sb, declaringType);

                    isNamespaceRequired = false;
                }
            }

            if (isNamespaceRequired)
            {
                // Namespace is null for a type in the global namespace, and appending null adds
                // nothing.
                sb.Append( type.Namespace );
            }

            var sbLength = sb.Length;

            // The dot is added only when something was written before the name, so a
            // global-namespace type gets no leading dot.
            if (initialSbLength != sbLength)
            {
                sb.Append('.');
            }

            AppendCleanTypeName(sb, type);
        }

        private static void AppendGenericArguments(StringBuilder sb, Type type)
        {
            if (!type.IsGenericType)
            {
                return;
            }

            var genericArguments = type.GetGenericArguments();
            var numberOfGenericArguments = genericArguments.Length;
            // Arguments belonging to the declaring type are skipped because AppendTypeName already
            // rendered them on the outer part. In the Outer<int>.Inner<string> example, only index
            // 1, string, is written here.
            var firstOwnArgument = type.IsNested && type.DeclaringType != null ? type.DeclaringType.GetGenericArguments().Length : 0;

            // A nested type whose only generic arguments come from its declaring type, such as a
            // non-generic class inside Outer<T>, gets no angle brackets.
            if (firstOwnArgument >= numberOfGenericArguments)
            {
                return;
            }

            sb.Append('<');

            for (var i = firstOwnArgument; i < numberOfGenericArguments; i++)
            {
                var inputType = genericArguments[i];

                if (i != firstOwnArgument)
                {
                    sb.Append( ", " );
                }

                AppendPrettierTypeName(sb, inputType);
            }

            sb.Append('>');
        }

        private static void AppendCleanTypeName(StringBuilder sb, Type type)
        {
            var typeName = type.Name;
            // A generic type name carries an arity suffix after a backtick, as in "List`1"; it is
            // cut off to leave "List".
            var typeNameIndex = typeName.IndexOf('`', StringComparison.Ordinal);

            if (typeNameIndex == -1)
            {
                sb.Append( typeName );
            }
            else
            {
                sb.Append( typeName, 0, typeNameIndex );
            }
        }

        /// <summary>
        /// Pops a pooled builder under the lock or, when the pool is empty, allocates a new one
        /// after the lock is released.
        /// </summary>
        private static StringBuilder GetStringBuilder()
        {
            LockStringBuilderPool();

            try
            {
                if (_stringBuilderPool.Count != 0)
                {
                    return _stringBuilderPool.Pop();
                }
            }
            finally
            {
                UnlockStringBuilderPool();
            }

            return new(StringBuilderCapacity);
        }

        private static void RecycleStringBuilder(StringBuilder instance)
        {
            // A builder whose capacity no longer equals 4096 is not pooled and is left to the
            // garbage collector.
            if (instance.Capacity != StringBuilderCapacity)
            {
                return;
            }

            instance.Clear();

            LockStringBuilderPool();

            try
            {
                // When the pool already holds ProcessorCount builders, the extra one is dropped.
                if (_stringBuilderPool.Count >= StringBuilderPoolCapacity)
                {
                    return;
                }

                _stringBuilderPool.Push(instance);
            }
            finally
            {
                UnlockStringBuilderPool();
            }
        }

        /// <summary>
        /// Makes two immediate compare-exchange attempts, then spins with SpinWait between further
        /// attempts until the flag moves from 0 to 1. It is not reentrant.
        /// </summary>
        [DebuggerStepThrough]
        private static void LockStringBuilderPool()
        {
            // Return if the lock could be obtained

            if (Interlocked.CompareExchange( ref _stringBuilderPoolLockFlag, Locked, comparand: NoLock ) == NoLock)
            {
                return;
            }

            // Return if the lock could be obtained on the second attempt

            if (Interlocked.CompareExchange( ref _stringBuilderPoolLockFlag, Locked, comparand: NoLock ) == NoLock)
            {
                return;
            }

            // Otherwise, until the lock flag is NoLock, spin once and attempt to obtain a lock

            var spinWait = new SpinWait();

            do
            {
                spinWait.SpinOnce();
            } while (Interlocked.CompareExchange(ref _stringBuilderPoolLockFlag, Locked, NoLock) != NoLock);
        }

        /// <summary>
        /// Releases the lock by swapping 1 back to 0. Finding any other value means the lock was
        /// not held, which raises InvalidOperationException.
        /// </summary>
        [DebuggerStepThrough]
        private static void UnlockStringBuilderPool()
        {
            // If the lock flag is not Locked, throw an InvalidOperationException

            if (Interlocked.CompareExchange( ref _stringBuilderPoolLockFlag, NoLock, comparand: Locked ) != Locked)
            {
                throw new InvalidOperationException();
            }
        }

        #endregion
    }
}
