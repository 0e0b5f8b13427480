using quatelor.Framework.Enums;
using System;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Holds an event binding which provides weak references to the target. In case the
    /// reference to the target is lost, the binding provides the information by setting its
    /// IsAlive property to false.
    /// </summary>
    internal sealed class CoreWeakEventBinding : CoreEventBinding<CoreWeakEventBinding>
    {
        #region Fields

        /// <summary>
        /// Stores the weak reference to the event target.
        /// </summary>
        private WeakReference _targetReference;

        #endregion Fields



        #region Properties

        /// <summary>
        /// Gets the target of the event binding.
        /// </summary>
        internal override object Target => _targetReference?.Target;

        /// <summary>
        /// Determines, whether the target is still alive, i.e. referenced from any other part of the system,
        /// or not.
        /// </summary>
        internal override bool IsAlive => _targetReference?.IsAlive == true;

        #endregion Properties



        #region Constructors / Destructor

        /// <summary>
        /// Creates a new <see cref="CoreWeakEventBinding"/> instance.
        /// </summary>
        internal CoreWeakEventBinding(ICoreInstancePool<CoreWeakEventBinding> instancePool) : base(instancePool)
        {
            // The binding starts without a target; IsAlive stays false and Target stays null until
            // InitTarget runs.
            _targetReference = null;
        }

        #endregion Constructors / Destructor



        #region Methods

        /// <summary>
        /// Initializes the target reference.
        /// </summary>
        /// <param name="target">The target, which shall be referenced.</param>
        protected override void InitTarget(object target)
        {
            // A short weak reference (trackResurrection false) lets the target be collected, so
            // the binding never keeps the subscriber alive. Once collected, Target returns null
            // and IsAlive turns false.
            _targetReference = new WeakReference(target, false);
        }

        /// <summary>
        /// Removes the references to the target.
        /// </summary>
        protected override void ClearTarget()
        {
            // Dropping the weak reference makes IsAlive false again, so a recycled binding cannot
            // reach the previous target.
            _targetReference = null;
        }

        /// <summary>
        /// Tries to retrieve the target as strong reference.
        /// </summary>
        /// <param name="target">Will store the target or null.</param>
        /// <returns>
        /// true, if a valid reference was found.<br/>
        /// false, if the target was already obsolete / collected by the GC.
        /// </returns>
        protected override bool TryGetTarget(out object target)
        {
            // Target is read once into a local, which holds a strong reference. Checking IsAlive
            // first and reading Target afterwards could race with a collection in between.
            target = Target;
            return target != null;
        }

        #endregion Methods
    }
}
