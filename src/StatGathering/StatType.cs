namespace StatGathering
{
	/// <summary>
	/// How a new value merges into a stat already stored: Increase adds it, GetGreater keeps the
	/// larger and GetLower the smaller value.
	/// </summary>
	public enum StatType
	{
		Increase,
		GetGreater,
		GetLower
	}
}
