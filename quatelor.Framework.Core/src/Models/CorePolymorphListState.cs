/*
 * Holds the concrete list behind a polymorph list; the non-generic setter casts any IList back to
 * List<TItemClass>, so only null or that type is accepted.
 */
using System.Collections.Generic;

namespace quatelor.Framework.Models
{
    sealed public class CorePolymorphListState<TItemClass> : ICorePolymorphListState<TItemClass>
    {
        public List<TItemClass>? ClassList { get; set; }
        System.Collections.IList? ICorePolymorphListState.ClassList { get => ClassList; set => ClassList = (List<TItemClass>?)value; }


        public CorePolymorphListState()
            => ClassList = null;
    }
}
