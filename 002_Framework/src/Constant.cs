/// <summary>Codes of the item tables.</summary>
public static class Constant
{
    /// <summary>Item types, as the inventory tabs show them.</summary>
    public enum TABINVEN
    {
        WEAPON = 0,
        CRYSTAL = 1,
        RUBY = 2,
        RING = 3,
        NECKLACE = 4,
        SHIELD = 5,
        PANTS = 6,
        HELMET = 7,
        ARMOR = 8
    }

    public static class ITEM
    {
        public enum COLOUR
        {
            GREEN = 0,
            BLUE = 1,
            PURPLE = 2
        }

        /// <summary>Sub-stat ids.</summary>
        public enum TYPE_STAT
        {
            ATK = 0,
            HP = 1,
            ARMOR = 2,
            ATK_SPEED = 3,
            SPEED = 4,
            ANTIMAGIC = 5,
            DODGE = 6,
            CRIT = 7
        }
    }
}

/// <summary>Item colours compared with ItemController.colour.</summary>
public static class Colour
{
    public const int Epic = (int)Constant.ITEM.COLOUR.PURPLE;
}

/// <summary>Stage numbers with a meaning of their own (GameManager.stage).</summary>
public static class StageType
{
    public const int Tutorial = -1;
}

public static class EnumThing
{
    /// <summary>Tutorial steps of the map screens (GameManager.Tutorial).</summary>
    public static class TutorialSweetDream
    {
        public const int Tutorial_1 = 1;
        public const int Tutorial_4 = 4;
        public const int Tutorial_5 = 5;
        public const int Tutorial_6 = 6;
        public const int Tutorial_8 = 8;
    }
}
