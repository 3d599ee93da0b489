namespace RALMEDEX.DAS.Concepts.DAS.Channel
{
    // Implemented by classes representing shunt capable DAS Channels
    public interface IShuntAware
    {
        /// <summary>
        /// Measured and target shunt deflection, both in millivolts, kept side by side.
        /// </summary>
        double MeasuredShuntDeflectionMv { get; set; }
        double TargetShuntDeflectionMv { get; set; }
    }
}
