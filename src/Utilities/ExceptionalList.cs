using System;
using System.Collections.Generic;

namespace RALMEDEX.Utilities
{
    /// <summary>
    /// The list under the DAS channel data collections.
    /// </summary>
    [Serializable()]
    public class ExceptionalList<T> : List<T>
    {
        public ExceptionalList() { }

        /// <summary>
        /// The constructors only forward to List&lt;T&gt; and add no behaviour of their own.
        /// </summary>
        public ExceptionalList(int capacity) : base(capacity) { }

        public ExceptionalList(IEnumerable<T> collection) : base(collection) { }
    }
}
