/*
 * Contract for setting a GPIO pin's direction and state by port and pin, and reading it back.
 */
namespace RALMEDEX.DAS.Concepts
{
    public interface IGpioEnabled
    {
        void SetGpio(uint Port, uint Pin, GPIOPin.Directions Direction, bool State);
        bool GetGpio(uint Port, uint Pin);
    }
}
