// Level content types. Values are stored as numbers in the level files and index the prefab and
// sprite arrays of the game controllers, so the order must not change.

public enum TypeTreasure
{
    None = 0,
    Treasure,
    Coin,
    BonusShovel,
    BonusDiamondShovel
}

public enum TypeStone
{
    None = 0,
    Stone
}

/// <summary>
/// Number of clockwise quarter turns.
/// </summary>
public enum Rotation
{
    Deg0 = 0,
    Deg90,
    Deg180,
    Deg270
}

public enum InterfereType
{
    Crab = 0,
    Tortoise
}

public enum Background
{
    Beach = 0,
    Sea
}

/// <summary>
/// Picture shown over the board; Other means none.
/// </summary>
public enum ImageForLvl
{
    Other = 0,
    Island,
    Ship
}
