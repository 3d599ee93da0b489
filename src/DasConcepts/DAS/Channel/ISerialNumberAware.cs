/*
 * Contract for objects carrying a read-write serial number string.
 */
namespace RALMEDEX.DAS.Concepts.DAS.Channel
{
	public interface ISerialNumberAware
	{
		string SerialNumber { get; set; }
	}
}
