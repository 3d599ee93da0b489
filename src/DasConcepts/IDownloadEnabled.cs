/*
 * Contract for listing recorded events, reading a sample range of one event as a jagged double
 * array, and reporting download status.
 */
using exe = RALMEDEX.Utilities.Exceptional;

namespace RALMEDEX.DAS.Concepts
{
    public interface IDownloadEnabled
    {
        TsrEvent[] EventList { get; }
        double[][] GetEventData(TsrEvent Event, ulong FirstSample, ulong LastSample);
        bool DataHasBeenDownloaded { get; }
    }
}
