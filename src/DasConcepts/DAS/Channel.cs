/*
 * Declares an empty, generic, abstract channel base type that derives from exe.
 */
using System;
using exe = RALMEDEX.Utilities.Exceptional;

namespace RALMEDEX.DAS.Concepts.DAS
{
    [Serializable()]
    public abstract class Channel<DataType> : exe
    {
        public Channel()
        {
        }
    }
}
