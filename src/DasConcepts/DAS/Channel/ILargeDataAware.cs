namespace RALMEDEX.DAS.Concepts.DAS.Channel
{
	// Information shared by some (but not all) classes that implement DAS.Channel.Data
	public interface ILargeDataAware
	{
		/// <summary>
		/// Read-only here; this interface offers no way to size the data array.
		/// </summary>
		bool IsDataArraySized { get; }
	}
}
