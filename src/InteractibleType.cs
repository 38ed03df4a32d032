/// <summary>
/// Lists the kinds of objects a player can interact with.
/// </summary>
public enum InteractibleType
{
	None	= 0,
	Trashcan = 1,
	Car = 2,
	Dumpster = 3,
	Stopsign = 4
};
