/*
 * Lists the direction modes a GPIO pin can be set to.
 */
using exe = RALMEDEX.Utilities.Exceptional;

namespace RALMEDEX.DAS.Concepts.GPIOPin
{
    public enum Directions
    {
        Output,
        Peripheral,
        Input,
        InputPulledUp,
        InputPulledDown
    }
}
