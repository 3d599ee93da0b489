/*
 * Declares arm and disarm control with status reporting; the status includes the in-between
 * Disarming and Arming states alongside Disarmed, Armed and Recording.
 */
using exe = RALMEDEX.Utilities.Exceptional;

namespace RALMEDEX.DAS.Concepts
{
    public enum ArmStatus
    {
        Disarming,
        Disarmed,
        Arming,
        Armed,
        Recording
    }

    public enum AvailableArmModes
    {
        LowPower,
        CircularBuffer,
    }

    public interface IArmable
    {
        void Arm();
        void Disarm();
        ArmStatus ArmStatus { get; }
        AvailableArmModes ArmMode { get; }
    }
}
