namespace Framework
{
    /// <summary>Values shared across the framework.</summary>
    public static class Constants
    {
        /// <summary>The "LOS" layer (line of sight) of the project's layer table.</summary>
        public const int LAYER_LOS = 10;

        /// <summary>"0" to "100", so a countdown shows whole seconds without building strings each frame.</summary>
        public static readonly string[] NumberString1Digit = BuildNumberStrings(100);

        private static string[] BuildNumberStrings(int max)
        {
            var strings = new string[max + 1];
            for (int i = 0; i <= max; i++)
            {
                strings[i] = i.ToString();
            }

            return strings;
        }
    }
}
