namespace RALMEDEX.DAS.Concepts
{
    using exe = RALMEDEX.Utilities.Exceptional;

    /// <summary>
    /// Per-device calibration values; voltages are in volts, and Sensitivity carries no unit here.
    /// </summary>
    public interface ICalibratable
    {
        string SerialNumber { get; set; }
        double Sensitivity { get; set; }

        double BatteryVolts { get; set; }

        /// <summary>
        /// VDD value measured during events in volts
        /// </summary>
        double VddVolts { get; set; }

        /// <summary>
        /// Signal Conditioning (VCC) value measured during events
        /// </summary>
        double SignalConditioningVolts { get; set; }
    }
}
