/*
 * Contract for starting realtime sampling at a given rate, stopping it, and fetching the collected
 * samples.
 */
using exe = RALMEDEX.Utilities.Exceptional;

namespace RALMEDEX.DAS.Concepts
{
    public interface IRealtimeable
    {
        void StartRealtime(double sampleRate);

        void StopRealtime();

        RealtimeSample[] GetRealtimeSamples();
    }
}
