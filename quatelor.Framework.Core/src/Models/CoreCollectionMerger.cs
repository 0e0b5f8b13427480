namespace quatelor.Framework.Models
{
    internal static class CoreCollectionMerger
    {
        // Const

        // Delegates

        // Dependency Properties
        // Fields

        // Properties

        // Events

        // Constructors

        // Static constructors

        // Finalizers

        // Methods
        internal static void ReleaseObserver<TCustom>(ICoreCollectionObserver<TCustom> observer)
            => observer.ItemsSource = null;

        // Static methods
    }
}
