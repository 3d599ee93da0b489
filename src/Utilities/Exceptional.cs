using System;
using System.Runtime.Serialization;

namespace RALMEDEX.Utilities
{
    /// <summary>
    /// Base of the classes that report their problems as <see cref="Exceptional.Exception"/>:
    /// inside a derived class a plain Exception names the nested type.
    /// </summary>
    [Serializable()]
    public class Exceptional
    {
        /// <summary>
        /// Nested so that, inside a derived class, a plain Exception resolves to this type.
        /// </summary>
        [Serializable()]
        public class Exception : System.Exception
        {
            public Exception() { }
            public Exception(string msg) : base(msg) { }
            public Exception(string msg, System.Exception innerEx) : base(msg, innerEx) { }
            /// <summary>
            /// Serialization constructor that the [Serializable] exception needs to be rebuilt.
            /// </summary>
            protected Exception(SerializationInfo info, StreamingContext context)
                : base(info, context) { }
        }
    }
}
