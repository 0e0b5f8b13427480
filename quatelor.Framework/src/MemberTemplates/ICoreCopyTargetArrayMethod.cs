/*
 * Declares copying into arrays at three levels: untyped System.Array targets, typed TItem[]
 * targets, and a typed overload that takes a start index in the target.
 */
using System;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreCopyArrayTo {
    void CopyTo( int index, Array array, int arrayIndex, int count );

    void CopyTo( Array array, int arrayIndex );
    void CopyTo( Array array );
}

public interface ICoreCopyArrayTo<in TItem> : ICoreCopyArrayTo {

    void CopyTo( int index, TItem[] array, int arrayIndex, int count );

    void CopyTo( TItem[] array );
}

public interface ICoreCopyArrayTo2<in TItem> : ICoreCopyArrayTo<TItem> {
    /// <summary>
    /// The new modifier hides the inherited Array-based CopyTo(array, arrayIndex) with a TItem[]
    /// version of the same shape.
    /// </summary>
    new void CopyTo( TItem[] array, int arrayIndex );
}
