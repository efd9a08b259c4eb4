/*
 * A serializable pair of a string key and a string value, where equality compares the keys and
 * ignores the values.
 */
using System;

[Serializable]
public class DictionaryAlternativeString : IEquatable<DictionaryAlternativeString>
{
	public string key;
	public string value;

	public bool Equals(DictionaryAlternativeString other)
	{
		return other.key == key;
	}
}
