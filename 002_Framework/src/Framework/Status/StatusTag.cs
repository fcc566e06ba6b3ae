namespace Framework.Status
{
    /// <summary>What a status does, for lookups that do not care about its class.</summary>
    public enum StatusTag
    {
        NONE,
        SLOW_MS,
        DEBUFF_ATKSPEED,
        BLOCK_MOVEMENT
    }
}
