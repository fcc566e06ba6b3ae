// Stand-in for I2 Localization (I2.Loc): ScriptLocalization.Get and the term accessor the game
// uses. The terms come from the data file "I2Languages" (Resources/I2Languages.json, a JSON
// object of term -> English text). A term the file does not hold gives null, as the library
// gives for an unknown term.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        static TextAsset source;
        static Dictionary<string, string> terms = new Dictionary<string, string>();

        /// <summary>The text of the term ("Category/name"), or null when there is no such term.</summary>
        public static string Get(string Term)
        {
            TextAsset data = Resources.Load<TextAsset>("I2Languages");
            if (data != source)
            {
                source = data;
                terms = data == null ? new Dictionary<string, string>() : JsonSerializer.Deserialize<Dictionary<string, string>>(data.text);
            }
            return Term != null && terms.TryGetValue(Term, out string text) ? text : null;
        }

        public static class UIText
        {
            public static string txt_nextVideo => Get("UIText/txt_nextVideo");
        }
    }
}
