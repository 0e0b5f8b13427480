/*
 * Delegate for a registration step that receives an ICoreIOCRegistry and returns nothing.
 */
namespace quatelor.Framework.Delegates
{
    using quatelor.Framework.Components;

    public delegate void procBootstrapperRegister(ICoreIOCRegistry registry);
}
