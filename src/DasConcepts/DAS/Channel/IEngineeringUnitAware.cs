/*
 * Contract for objects carrying a read-write engineering-units label string.
 */
namespace RALMEDEX.DAS.Concepts.DAS.Channel
{
    public interface IEngineeringUnitAware
    {
        string EngineeringUnits { get; set; }
    }
}
