using System;
using System.Runtime.CompilerServices;

using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Defines the public contract of ICoreEditableTuple.
    /// </summary>
    public interface ICoreEditableTuple: ICoreTuple, ICoreClear
    {
        /// <summary>
        /// Gets the Items.
        /// </summary>
        [IndexerName("Items")]
        Object? this[Int32 index] { get; set; }

        /// <summary>
        /// Executes set all logic.
        /// </summary>
        void SetAll(params Object?[] items);

        /// <summary>
        /// Executes set all logic for ICoreTuple.
        /// </summary>
        void SetAll(Array items, Int32 arrayIndex);
    }
}
