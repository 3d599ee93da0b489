using System;
using System.Linq;

namespace RALMEDEX.DAS.Concepts
{
	/// <summary>
	/// Represents a snap-shot view of all the analog data from the logger for a moment in time, in engineering units.
	/// In 'realtime' streaming, it is a vector having a length equal to the number of channels streaming under the parent test.
	/// </summary>
	public class RealtimeSample
	{
        /// <summary>
        /// Represents the streamed data in engineering units.
        /// </summary>
        public Double[] DataEU;
        /// <summary>
        /// Kept globally to the entire test and monotonically increases by one for each sample collection explored, starting at 0. 
        /// </summary>
        public UInt64 SampleNumber;
	}
}
