/*
 * Lists the decimation methods and a contract exposing a points-per-point factor, the chosen
 * method, a decimated array, and single reads by long index.
 */
using exe = RALMEDEX.Utilities.Exceptional;

namespace RALMEDEX.DAS.Concepts.DAS.Channel
{
    public enum DecimationMethod
    {
        Point,
        Average,
        PeakMagnitude
    }

	public interface IDecimatable<T>
	{
		uint PointsPerPoint { get; set; }
		
		DecimationMethod DecimationType { get; set; }
		
        T[] ToDecimatedArray();

        T this[long i] { get; }
	}
}
