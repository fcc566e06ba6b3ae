using System;
using System.Collections.Generic;

/// <summary>
/// The world-boss season's boss table, parsed from ServerWorldBoss.dataBoss
/// ({"dataBoss":[{"currentHP":..,"maxHP":..}, ...]}), one row per boss slot.
/// </summary>
[Serializable]
public class ListDataBoss
{
    public List<DataBoss> dataBoss;
}

/// <summary>One boss's shared health this season.</summary>
[Serializable]
public class DataBoss
{
    public float currentHP;
    public float maxHP;
}
