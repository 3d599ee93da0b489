/*
 * Contract exposing a read-write flag marking a channel as inverted.
 */
namespace RALMEDEX.DAS.Concepts.DAS.Channel
{
    public interface IInversionAware
    {
        bool IsInverted { get; set; }
    }
}
