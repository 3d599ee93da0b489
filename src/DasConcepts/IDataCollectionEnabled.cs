/*
 * Combines the arming, triggering and download contracts with a settable sample rate and a list of
 * available rates.
 */
using exe = RALMEDEX.Utilities.Exceptional;

namespace RALMEDEX.DAS.Concepts
{
    public interface IDataCollectionEnabled : IArmable, ITriggerable, IDownloadEnabled
    {
        double[] AvailableSampleRates { get; }
        double SampleRate { get; set; }
    }
}
