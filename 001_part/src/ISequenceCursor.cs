internal interface ISequenceCursor
{
	bool MoveNext();

	/// <summary>
	/// Returns object, so value-type elements are boxed for callers.
	/// </summary>
	object GetCurrent();

	void Reset();
}
