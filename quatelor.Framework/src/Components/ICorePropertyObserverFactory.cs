using System;
using System.Collections.Generic;

using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{

    /// <summary>
    /// ICorePropertyObserverFactory
    /// </summary>
    public interface ICorePropertyObserverFactory
    {

        /// <summary>
        /// CreatePropertyChangedObserver
        /// </summary>
        ICorePropertyChangedObserver CreatePropertyChangedObserver();

        /// <summary>
        /// CreatePropertyChangedObserver
        /// </summary>
        ICorePropertyChangedObserver CreatePropertyChangedObserver(NCObject? userState = null, bool useWeakEvents = false);

        /// <summary>
        /// CreatePropertyValueObserver
        /// </summary>
        ICorePropertyValueObserver<TValue> CreatePropertyValueObserver<TValue>();

        /// <summary>
        /// CreatePropertyValueObserver
        /// </summary>
        ICorePropertyValueObserver<TValue> CreatePropertyValueObserver<TValue>(string? propertyName = null, NCObject? userState = null, bool useWeakEvents = false, bool keepLastValue = false, IEqualityComparer<TValue>? equalityComparer = null);

        /// <summary>
        /// CreatePropertyValueObserver
        /// </summary>
        ICorePropertyValueObserver CreatePropertyValueObserver(Type typeOfValue);

        /// <summary>
        /// CreatePropertyValueObserver
        /// </summary>
        ICorePropertyValueObserver CreatePropertyValueObserver(Type typeOfValue, string? propertyName = null, NCObject? userState = null, bool useWeakEvents = false, bool keepLastValue = false, object? equalityComparer = null);

    }

}
