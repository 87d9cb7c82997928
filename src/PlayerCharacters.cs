/// <summary>
/// Eight player characters with explicit numeric values; no member has the value 4.
/// </summary>
public enum PlayerCharacters 
{
	Character1 = 0,
	Character2 = 1, 
	Character3 = 2,
	Character4 = 3,
	Character5 = 5,
	Character6 = 6,
	Character7 = 7,
	Character8 = 8
}
