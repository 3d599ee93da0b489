/*
 * Contract holding optional below and above trigger thresholds, each nullable.
 */
namespace RALMEDEX.DAS.Concepts.DAS.Channel
{
    public interface ILevelTriggerable
    {
        double? TriggerBelowThresholdEu { get; set; }
        double? TriggerAboveThresholdEu { get; set; }
    }
}
