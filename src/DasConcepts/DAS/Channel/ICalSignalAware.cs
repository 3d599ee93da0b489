/*
 * Contract pairing a measured and a target calibration-signal level, both in millivolts.
 */
namespace RALMEDEX.DAS.Concepts.DAS.Channel
{
    public interface ICalSignalAware
    {
        double MeasuredCalSignalMv { get; set; }
        double TargetCalSignalMv { get; set; }
    }
}
