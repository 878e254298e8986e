// Stand-in for Risk of Rain 2 and its MonoMod hooks (On): the game's side that Base.cs hooks into.
using System;
using System.Collections.Generic;
using R2API;
using UnityEngine;

namespace RoR2 {
    /// <summary>
    /// Empty here, unlike the game's enum with Easy, Normal and Hard, so every index is a cast int.
    /// </summary>
    public enum DifficultyIndex { }

    public enum TeamIndex { Player = 1, Monster }

    public class DifficultyDef {
        public float scalingValue;
        public string nameToken, descriptionToken, serverTag;
        public bool countsAsHardMode, foundIconSprite;
        public Sprite iconSprite;

        /// <summary>
        /// The icon token and color are dropped here; the game's constructor stores both.
        /// </summary>
        public DifficultyDef(float scalingValue, string nameToken, string iconToken, string descriptionToken, Color color, string serverTag, bool countsAsHardMode) {
            this.scalingValue = scalingValue;
            this.nameToken = nameToken;
            this.descriptionToken = descriptionToken;
            this.serverTag = serverTag;
            this.countsAsHardMode = countsAsHardMode;
        }
    }

    public static class DifficultyCatalog {
        /// <summary>
        /// Starts empty here, so only added difficulties exist; the game's catalog also holds its
        /// own.
        /// </summary>
        internal static readonly List<DifficultyDef> difficultyDefs = new List<DifficultyDef>();

        public static int difficultyCount => difficultyDefs.Count;

        public static DifficultyDef GetDifficultyDef(DifficultyIndex difficultyIndex) => difficultyDefs[(int)difficultyIndex];
    }

    public static class Language {
        internal static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static string GetString(string token) => strings.TryGetValue(token, out string text) ? text : token;
    }

    public class ItemDef : ScriptableObject { }

    public static class RoR2Content {
        public static class Items {
            public static readonly ItemDef DrizzlePlayerHelper = new ItemDef();
            public static readonly ItemDef ArmorReductionOnHit = new ItemDef();
        }
    }

    public class Inventory : MonoBehaviour {
        private readonly Dictionary<ItemDef, int> itemStacks = new Dictionary<ItemDef, int>();

        public void GiveItem(ItemDef itemDef, int count) {
            itemStacks[itemDef] = GetItemCount(itemDef) + count;
        }

        public int GetItemCount(ItemDef itemDef) => itemStacks.TryGetValue(itemDef, out int count) ? count : 0;
    }

    public class TeamComponent : MonoBehaviour {
        public TeamIndex teamIndex;
    }

    public class CharacterMaster : MonoBehaviour {
        public static event Action<CharacterMaster> onStartGlobal;

        public TeamIndex teamIndex;

        public Inventory inventory => GetComponent<Inventory>();

        /// <summary>
        /// Public here and runs only when called, as Host does; Unity calls Start by itself.
        /// </summary>
        public void Start() {
            onStartGlobal?.Invoke(this);
        }
    }

    public class PlayerCharacterMasterController : MonoBehaviour { }

    public class CharacterBody : MonoBehaviour {
        public float baseMoveSpeed, baseCrit, baseAttackSpeed;
        public float moveSpeed, crit, attackSpeed;

        public TeamComponent teamComponent => GetComponent<TeamComponent>();

        /// <summary>
        /// Only three stats and one simple formula here; the game recalculates many more.
        /// </summary>
        public void RecalculateStats() {
            RecalculateStatsAPI.StatHookEventArgs args = RecalculateStatsAPI.Raise(this);
            moveSpeed = baseMoveSpeed * (1 + args.moveSpeedMultAdd);
            crit = baseCrit + args.critAdd;
            attackSpeed = baseAttackSpeed * (1 + args.attackSpeedMultAdd);
        }
    }

    public class Run : MonoBehaviour {
        public static Run instance;
        public static event Action<Run, PlayerCharacterMasterController> onPlayerFirstCreatedServer;

        public DifficultyIndex selectedDifficulty;
        public float fixedTime;
        public int stageClearCount;
        public float difficultyCoefficient, compensatedDifficultyCoefficient, ambientLevel;
        public int ambientLevelFloor;

        public void Awake() {
            instance = this;
        }

        /// <summary>
        /// Fires on every call here; the game fires it once per player, when its master is first
        /// created.
        /// </summary>
        public void AddPlayer(PlayerCharacterMasterController player) {
            onPlayerFirstCreatedServer?.Invoke(this, player);
        }

        public void RecalculateDifficultyCoefficent() {
            On.RoR2.Run.Invoke(this, self => self.RecalculateDifficultyCoefficentInternal());
        }

        /// <summary>
        /// A simpler formula than the game's, which also weighs player count.
        /// </summary>
        private void RecalculateDifficultyCoefficentInternal() {
            float minutes = fixedTime / 60f;
            float scaling = DifficultyCatalog.GetDifficultyDef(selectedDifficulty).scalingValue;
            difficultyCoefficient = (1 + scaling * minutes / 20f) * (1 + 0.2f * stageClearCount);
            compensatedDifficultyCoefficient = difficultyCoefficient;
            ambientLevel = 1 + 3 * (difficultyCoefficient - 1);
            ambientLevelFloor = (int)ambientLevel;
        }
    }
}

namespace On.RoR2 {
    public static class Run {
        public delegate void orig_RecalculateDifficultyCoefficentInternal(global::RoR2.Run self);

        public delegate void hook_RecalculateDifficultyCoefficentInternal(orig_RecalculateDifficultyCoefficentInternal orig, global::RoR2.Run self);

        public static event hook_RecalculateDifficultyCoefficentInternal RecalculateDifficultyCoefficentInternal;

        internal static void Invoke(global::RoR2.Run self, orig_RecalculateDifficultyCoefficentInternal game) {
            foreach (hook_RecalculateDifficultyCoefficentInternal hook in RecalculateDifficultyCoefficentInternal?.GetInvocationList() ?? new Delegate[0]) {
                orig_RecalculateDifficultyCoefficentInternal orig = game;
                game = run => hook(orig, run);
            }
            game(self);
        }
    }
}
