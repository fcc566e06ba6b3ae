/// <summary>Hero ids by class (GameManager.heroesBattle, PlayerController.idHr).</summary>
public enum HeroType
{
    Knight = 0,
    Marksman = 1
}

/// <summary>Item colours compared with ItemController.colour (Xanh: blue, the colour with a special stat).</summary>
public enum ColourType
{
    Xanh = Constant.ITEM.COLOUR.BLUE
}

/// <summary>Item types compared with ItemController.type.</summary>
public enum EnumItemType
{
    Weapon = Constant.TABINVEN.WEAPON
}

/// <summary>Gear sets by their first levelID, in the order they unlock.</summary>
public enum SetArmorType
{
    CrimsonSet = 2,
    ThunderSet = 4,
    AlbinoSet = 6,
    ShadowSet = 8,
    VenomSet = 10
}
