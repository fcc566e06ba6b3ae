namespace Framework.Character
{
    public static class TeamManager
    {
        /// <summary>Team ids: heroes are team 0, monsters team 1.</summary>
        public enum Team
        {
            hero = 0,
            monster = 1
        }
    }
}
