/*
 * Contract for devices that can be triggered by one call.
 */
namespace RALMEDEX.DAS.Concepts
{
    public interface ITriggerable
    {
        void Trigger();
    }
}
