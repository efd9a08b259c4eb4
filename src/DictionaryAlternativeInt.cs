/// <summary>
/// A serializable pair of a string key and an integer value, where equality compares only the keys.
/// </summary>
[System.Serializable]
public class DictionaryAlternativeInt : System.IEquatable<DictionaryAlternativeInt>
{
	public string key;
	public int value;

	public bool Equals(DictionaryAlternativeInt other)
	{
		return other.key == key;
	}
}
