using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{

    /// <summary>
    /// ICoreLoggingContext
    /// </summary>
    public interface ICoreLoggingContext : ICoreLoggingSessionIdProperty, ICoreFlush, ICoreFlushAsync
    {

        #region Public Properties

        /// <summary>
        /// LevelFilter
        /// </summary>
        ICoreLoggingLevelFilter LevelFilter { get; }

        /// <summary>
        /// Products
        /// </summary>
        IReadOnlyList<ICoreLoggingProduct> Products { get; }

        #endregion

        #region Public Methods

        #region RegisterProduct

        /// <summary>
        /// RegisterProduct
        /// </summary>
        /// <param name="productName">Unique name of the product.</param>
        /// <param name="productInfo">Additional produc information - env name, app. name etc.</param>
        /// <param name="productCode">If something is selected, used. Otherwise, Protocol's default will be used.</param>
        /// <param name="isEnabled">If something is selected, used. Otherwise, Protocol's default will be used.</param>
        ICoreLoggingProduct RegisterProduct(string productName, NCObject? productInfo = null, int? productCode = null, bool? isEnabled = null, bool throwErrorIfDuplicateAndDifferent = true);

        /// <summary>
        /// RegisterProduct
        /// </summary>
        ICoreLoggingProduct RegisterProduct(CoreLoggingProductOptions options, bool throwErrorIfDuplicateAndDifferent = true);

        #endregion

        #region TryGetProduct

        /// <summary>
        /// TryGetProduct
        /// </summary>
        bool TryGetProduct(int productCode, [MaybeNullWhen(false)] out ICoreLoggingProduct loggingProduct);
        
        /// <summary>
        /// TryGetProduct
        /// </summary>
        bool TryGetProduct(string productName, [MaybeNullWhen(false)] out ICoreLoggingProduct loggingProduct);

        #endregion

        #region AddTarget

        /// <summary>
        /// Attach
        /// </summary>
        ICoreOwnerToken<ICoreLoggingTarget> Attach(ICoreLoggingTarget target);

        /// <summary>
        /// Attach
        /// </summary>
        ICoreOwnerToken<ICoreLoggingTarget> Attach(ICoreLoggingTarget target, Func<ICoreLoggingEntry, bool> predicate);

        #endregion

        #region GetAttachedLoggingTargets

        /// <summary>
        /// GetAttachedLoggingTargets
        /// </summary>
        IEnumerable<ICoreLoggingTarget> GetAttachedLoggingTargets(NCObject? userState = null, Func<ICoreLoggingTarget, bool>? predicate = null);

        /// <summary>
        /// GetAttachedLoggingTargets
        /// </summary>
        IEnumerable<ICoreLoggingTarget> GetAttachedLoggingTargets(params string[] roles);

        #endregion

        #region GetAttachedLoggingTargetsOf

        /// <summary>
        /// GetAttachedLoggingTargetsOf
        /// </summary>
        IEnumerable<TLoggingTarget> GetAttachedLoggingTargetsOf<TLoggingTarget>(NCObject? userState = null, Func<TLoggingTarget, bool>? predicate = null) where TLoggingTarget : ICoreLoggingTarget;

        /// <summary>
        /// GetAttachedLoggingTargetsOf
        /// </summary>
        IEnumerable<TLoggingTarget> GetAttachedLoggingTargetsOf<TLoggingTarget>(params string[] roles) where TLoggingTarget : ICoreLoggingTarget;

        #endregion

        #region Append

        /// <summary>
        /// Append
        /// </summary>
        void Append(ICoreLoggingEvent loggingEvent, string message, ICoreLoggingCallerInfo callerInfo, string[] tags, byte[][] data, IReadOnlyDictionary<string, string> properties, NCObject? eventState = null, bool skipIsEnabledCheck = false);

        /// <summary>
        /// Append
        /// </summary>
        void Append(ICoreLoggingEvent loggingEvent, Exception exception, ICoreLoggingCallerInfo callerInfo, string[] tags, byte[][] data, IReadOnlyDictionary<string, string> properties, NCObject? eventState = null, bool skipIsEnabledCheck = false);

        /// <summary>
        /// Append
        /// </summary>
        void Append(ICoreLoggingEvent loggingEvent, string message, Exception exception, ICoreLoggingCallerInfo callerInfo, string[] tags, byte[][] data, IReadOnlyDictionary<string, string> properties, NCObject? eventState = null, bool skipIsEnabledCheck = false);

        #endregion

        #endregion

    }

}
