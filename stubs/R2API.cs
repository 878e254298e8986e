// Stand-in for the R2API mod library, handing on to the game stand-in in RoR2.cs.
using System;
using RoR2;

namespace R2API {
    public static class R2API {
        public const string PluginGUID = "R2API";
    }

    public static class DifficultyAPI {
        public static DifficultyIndex AddDifficulty(DifficultyDef difficultyDef) {
            DifficultyCatalog.difficultyDefs.Add(difficultyDef);
            return (DifficultyIndex)(DifficultyCatalog.difficultyDefs.Count - 1);
        }
    }

    public static class LanguageAPI {
        public static void Add(string key, string value) {
            Language.strings[key] = value;
        }
    }

    public static class RecalculateStatsAPI {
        public static event Action<CharacterBody, StatHookEventArgs> GetStatCoefficients;

        public class StatHookEventArgs {
            /// <summary>
            /// Only three of R2API's many stat fields exist in this stub.
            /// </summary>
            public float moveSpeedMultAdd, critAdd, attackSpeedMultAdd;
        }

        internal static StatHookEventArgs Raise(CharacterBody body) {
            StatHookEventArgs args = new StatHookEventArgs();
            GetStatCoefficients?.Invoke(body, args);
            return args;
        }
    }
}

namespace R2API.Utils {
    public class R2APISubmoduleDependency : Attribute {
        public R2APISubmoduleDependency(params string[] submodules) { }
    }
}
