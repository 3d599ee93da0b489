namespace RALMEDEX.DAS.Concepts.DAS.Channel
{
    // Implemented by classes representing Voltage Insertion capable DAS Channels
    public interface IVoltageInsertionAware
    {
        /// <summary>
        /// Expected and measured gain, kept side by side; no unit is implied.
        /// </summary>
        double ExpectedGain { get; set; }
        double MeasuredGain { get; set; }
    }
}
