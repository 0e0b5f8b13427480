using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// ICoreRandomDataProvider.
    /// </summary>
    public interface ICoreRandomDataProvider : ICoreRandomDataGenerator, ICoreIsThreadSafeProperty
    {

        /// <summary>
        /// CreateDedicatedGenerator
        /// </summary>
        public ICoreOwnerToken<ICoreRandomDataGenerator> CreateDedicatedGenerator();

        /// <summary>
        /// CreateDedicatedGenerator
        /// </summary>
        public ICoreOwnerToken<ICoreRandomDataGenerator> CreateDedicatedGenerator(NCObject? userState = null, byte[]? seed = null, bool isThreadSafe = true, int cryptographicStrength = 0);

    }

}
