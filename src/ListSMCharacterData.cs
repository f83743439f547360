/*
 * Wraps a character array for lookup. Both GetCharacter overloads return the first match, or null
 * when nothing matches.
 */
using System;

[Serializable]
public class ListSMCharacterData
{
	public SMCharacterInfo[] Characters;

	public ListSMCharacterData(SMCharacterInfo[] characters)
	{
		this.Characters = characters;
	}

	public SMCharacterInfo GetCharacter(Predicate<SMCharacterInfo> match)
	{
		return Array.Find<SMCharacterInfo>(this.Characters, match);
	}

	public SMCharacterInfo GetCharacter(int id)
	{
		return this.GetCharacter((SMCharacterInfo s) => s.Id == id);
	}
}
