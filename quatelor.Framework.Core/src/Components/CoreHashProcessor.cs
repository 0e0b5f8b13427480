/*
 * Lists the hash algorithms the framework offers and defines one processor type for each. Every
 * nested class binds CoreHashProcessorBase to a platform hash algorithm, reports a fixed name and
 * creates new algorithm instances when the base class's pool asks for them.
 * GetSupportedProcessorTypes yields these types for registration, and GetDefaultProcessorType
 * names SHA256 as the default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Container of supported <see cref="ICoreHashProcessor"/> types.
    /// </summary>
    public static class CoreHashProcessor
    {
        #region Static Methods
        /// <summary>
        /// MD5 is left out when running on WebAssembly or in a browser, where the runtime lacks it;
        /// SHA variants are always listed.
        /// </summary>
        public static IEnumerable<Type> GetSupportedProcessorTypes()
        {
            if (!CoreRuntimeInformation.IsWebAssembly(orBrowser: true))
            {
                yield return typeof(MD5);
            }

            yield return typeof(SHA1);
            yield return typeof(SHA256);
            yield return typeof(SHA384);
            yield return typeof(SHA512);
        }

        /// <summary>
        /// The default is a type, not a name. Lookups by name go through each processor's
        /// HashAlgorithmName.
        /// </summary>
        public static Type GetDefaultProcessorType()
        {
            return typeof(SHA256);
        }
        #endregion

        /// <summary>
        /// MD5 hash processor.
        /// </summary>
        public sealed class MD5 : CoreHashProcessorBase<System.Security.Cryptography.MD5>
        {
            /// <summary>
            /// nameof gives the nested class name, "MD5", which is the key that name lookups use.
            /// The other processors follow the same rule with their own names.
            /// </summary>
            public override string HashAlgorithmName => nameof(MD5);

            /// <summary>
            /// Both factories are passed straight to the base class, which rejects null for either
            /// one and builds the instance pool from them.
            /// </summary>
            public MD5(ICoreInstancePoolFactory instancePoolFactory, ICoreLockFactory lockFactory)
                : base(instancePoolFactory, lockFactory)
            {
            }

            /// <summary>
            /// The base constructor passes this method to the pool factory as the way to create
            /// instances. It uses no instance fields, so it does not depend on the derived
            /// constructor having run. Every call returns a new algorithm object.
            /// </summary>
            protected override System.Security.Cryptography.MD5 CreateHashAlgorithmInstance()
            {
                return System.Security.Cryptography.MD5.Create();
            }
        }

        /// <summary>
        /// SHA1 hash processor.
        /// </summary>
        public sealed class SHA1 : CoreHashProcessorBase<System.Security.Cryptography.SHA1>
        {
            /// <summary>
            /// This is also the key that the name-based lookup in CoreHashProcessorProvider uses
            /// for SHA1, ignoring case.
            /// </summary>
            public override string HashAlgorithmName => nameof(SHA1);

            /// <inheritdoc/>
            public SHA1(ICoreInstancePoolFactory instancePoolFactory, ICoreLockFactory lockFactory)
                : base(instancePoolFactory, lockFactory)
            {
            }

            /// <summary>
            /// Each call creates a new SHA1 instance, which the pool then lends out and takes back.
            /// </summary>
            protected override System.Security.Cryptography.SHA1 CreateHashAlgorithmInstance()
            {
                return System.Security.Cryptography.SHA1.Create();
            }
        }

        /// <summary>
        /// SHA256 hash processor.
        /// </summary>
        public sealed class SHA256 : CoreHashProcessorBase<System.Security.Cryptography.SHA256>
        {
            /// <summary>
            /// "SHA256" is the name of the default processor type given by GetDefaultProcessorType.
            /// </summary>
            public override string HashAlgorithmName => nameof(SHA256);

            /// <inheritdoc/>
            public SHA256(ICoreInstancePoolFactory instancePoolFactory, ICoreLockFactory lockFactory)
                : base(instancePoolFactory, lockFactory)
            {
            }

            /// <summary>
            /// Each call creates a new SHA256 object, and the pool owns it from then on.
            /// </summary>
            protected override System.Security.Cryptography.SHA256 CreateHashAlgorithmInstance()
            {
                return System.Security.Cryptography.SHA256.Create();
            }
        }

        /// <summary>
        /// SHA384 hash processor.
        /// </summary>
        public sealed class SHA384 : CoreHashProcessorBase<System.Security.Cryptography.SHA384>
        {
            /// <summary>
            /// This name is what provider lookups store for SHA384.
            /// </summary>
            public override string HashAlgorithmName => nameof(SHA384);

            /// <inheritdoc/>
            public SHA384(ICoreInstancePoolFactory instancePoolFactory, ICoreLockFactory lockFactory)
                : base(instancePoolFactory, lockFactory)
            {
            }

            /// <summary>
            /// Each call creates a new SHA384 object, which the pool then manages.
            /// </summary>
            protected override System.Security.Cryptography.SHA384 CreateHashAlgorithmInstance()
            {
                return System.Security.Cryptography.SHA384.Create();
            }
        }

        /// <summary>
        /// SHA512 hash processor.
        /// </summary>
        public sealed class SHA512 : CoreHashProcessorBase<System.Security.Cryptography.SHA512>
        {
            /// <summary>
            /// This name is what provider lookups store for SHA512.
            /// </summary>
            public override string HashAlgorithmName => nameof(SHA512);

            /// <inheritdoc/>
            public SHA512(ICoreInstancePoolFactory instancePoolFactory, ICoreLockFactory lockFactory)
                : base(instancePoolFactory, lockFactory)
            {
            }

            /// <summary>
            /// Each call creates a new SHA512 object, which the pool then manages.
            /// </summary>
            protected override System.Security.Cryptography.SHA512 CreateHashAlgorithmInstance()
            {
                return System.Security.Cryptography.SHA512.Create();
            }
        }
    }
}
