/*
 * Contract for objects carrying a read-write IsoCode string.
 */
namespace RALMEDEX.DAS.Concepts.DAS.Channel
{
	public interface IIsoCodeAware
	{
		string IsoCode { get; set; }
	}
}
