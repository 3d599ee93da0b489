/*
 * Abstract generic list of channel data built on ExceptionalList; its constructors forward
 * nothing, a capacity or a source collection to the base.
 */
using System;
using System.Collections.Generic;
using exe = RALMEDEX.Utilities.Exceptional;

namespace RALMEDEX.DAS.Concepts.DAS.Channel
{
    [Serializable()]
    public abstract class Data<DatumType> : RALMEDEX.Utilities.ExceptionalList<DatumType>
    {
        public Data() { }

        public Data(int capacity) : base(capacity) { }

        public Data(IEnumerable<DatumType> collection) : base(collection) { }
    }
}
