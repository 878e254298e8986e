/*
 * Adds four extra run difficulties to Risk of Rain 2 and applies their effects through game hooks.
 * Awake loads an asset bundle for the icons, registers the difficulties, then registers their
 * display text, so each step relies on the one before it. Every hook compares the current run's
 * selected difficulty against the stored indices. On Sunny, difficulty scaling is frozen at its
 * starting values and each player gets a helper item. On Calypso and Tempest, monsters gain stats,
 * and Tempest monsters also gain attack speed and a starting item.
 */
using System;
using System.Reflection;
using BepInEx;
using BepInEx.Configuration;
using RoR2;
using On;
using UnityEngine;
using UnityEngine.Networking;
using R2API.Utils;
using R2API;
using BepInEx.Bootstrap;

namespace FeedbackSunnyDifficulty { //Almost, but not entirely, unlike normal Drizzle.

    /// <summary>
    /// The GUID string identifies the plugin to BepInEx, and the dependency attributes require
    /// R2API and the three submodules this class calls into.
    /// </summary>
    [BepInPlugin("com.sytevan.FeedbackSunnyDifficulty", "FeedbackSunnyDifficulty", "1.1.1")]
    [BepInDependency(R2API.R2API.PluginGUID, BepInDependency.DependencyFlags.HardDependency)]
    [R2APISubmoduleDependency(nameof(DifficultyAPI), nameof(LanguageAPI), nameof(RecalculateStatsAPI))]

    public class Base : BaseUnityPlugin {

        /// <summary>
        /// Each difficulty keeps its definition and the index returned by
        /// DifficultyAPI.AddDifficulty; the hooks compare against these indices, which keep their
        /// default value until RegisterDifficulties has run.
        /// </summary>
        public DifficultyDef thunderstormDifficultyDef;
        public DifficultyIndex thunderstormDifficultyIndex;

        public DifficultyDef sunnyDifficultyDef;
        public DifficultyIndex sunnyDifficultyIndex;

        public DifficultyDef calypsoDifficultyDef;
        public DifficultyIndex calypsoDifficultyIndex;

        public DifficultyDef tempestDifficultyDef;
        public DifficultyIndex tempestDifficultyIndex;

        public AssetBundle assetBundle;

        public void Awake() {
            // The bundle is expected next to the plugin DLL: the DLL's file name in its own path
            // is swapped for the bundle name, so if the DLL is renamed, Replace finds no match and
            // the path still points at the DLL.
            assetBundle = AssetBundle.LoadFromFile(Assembly.GetExecutingAssembly().Location.Replace("FeedbackSunnyDifficulty.dll", "feedbackandideasassets"));

            Run.onPlayerFirstCreatedServer += Run_onPlayerFirstCreatedServer;

            // Must run after the bundle loads, since the icon sprites come from it, and before
            // LanguageTokens, which reads token names from the definitions created here.
            RegisterDifficulties();
            LanguageTokens();

            On.RoR2.Run.RecalculateDifficultyCoefficentInternal += Run_RecalculateDifficultyCoefficentInternal;
            RecalculateStatsAPI.GetStatCoefficients += RecalculateStatsAPI_GetStatCoefficients;

            CharacterMaster.onStartGlobal += CharacterMaster_onStartGlobal;
        }

        /// <summary>
        /// Runs for every master that starts in any team, so the team check below limits the item
        /// to monsters, and only during Tempest runs.
        /// </summary>
        private void CharacterMaster_onStartGlobal(CharacterMaster obj) {
            DifficultyIndex currentDifficulty = Run.instance.selectedDifficulty;

            if (currentDifficulty == tempestDifficultyIndex && obj.teamIndex == TeamIndex.Monster) {
                obj.inventory.GiveItem(RoR2Content.Items.ArmorReductionOnHit, 1);
            }
        }

        /// <summary>
        /// Called for every body whenever its stats are recalculated; the added values are summed
        /// into multipliers, so with no other changes a monster's move speed multiplier goes from 1
        /// to 1.3 and its crit chance rises by 10 points.
        /// </summary>
        private void RecalculateStatsAPI_GetStatCoefficients(CharacterBody sender, RecalculateStatsAPI.StatHookEventArgs args) {     
            DifficultyIndex currentDifficulty = Run.instance.selectedDifficulty;
            bool difficultyFilter = currentDifficulty == calypsoDifficultyIndex || currentDifficulty == tempestDifficultyIndex;

            // Bodies whose instantiated object name is "BrotherBody(Clone)" are left out of the
            // speed and crit bonus, and the null checks skip bodies without a team component.
            if (difficultyFilter && sender && sender.teamComponent && sender.gameObject.name != "BrotherBody(Clone)" && sender.teamComponent.teamIndex == TeamIndex.Monster) {
                args.moveSpeedMultAdd += 0.3f;
                args.critAdd += 10f;
            }

            //Tempest-specific, attack speed is more volatile so it's separated.
            bool tempestFilter = currentDifficulty == tempestDifficultyIndex;
            // This check has no name exclusion, so on Tempest every monster-team body, the
            // excluded one included, gets the extra 0.25 attack speed.
            if (tempestFilter && sender && sender.teamComponent && sender.teamComponent.teamIndex == TeamIndex.Monster) {
                args.attackSpeedMultAdd += 0.25f;
            }
        }

        /// <summary>
        /// On Sunny, the original method is never called, so every time the game recalculates, the
        /// coefficient and ambient level are reset to 1 and never grow with time or stages; other
        /// difficulties fall through to the game's own calculation.
        /// </summary>
        private void Run_RecalculateDifficultyCoefficentInternal(On.RoR2.Run.orig_RecalculateDifficultyCoefficentInternal orig, Run self) {
            //If sunny, return default values.
            if (self.selectedDifficulty == sunnyDifficultyIndex) {
                self.difficultyCoefficient = 1;
                self.compensatedDifficultyCoefficient = 1;
                self.ambientLevel = 1;
                self.ambientLevelFloor = 1;
                return;
            }
            orig(self);
        }

        private void Run_onPlayerFirstCreatedServer(Run run, PlayerCharacterMasterController player) {
            // Inventory changes are made only on the server, so clients return here and receive
            // the item through normal networking.
            if (!NetworkServer.active) {
                return;
            }
            // A missing player controller yields a null master, which the next condition rejects.
            CharacterMaster master = player ? player.GetComponent<CharacterMaster>() : null;
            // The item is granted only on Sunny and only when the count is zero, so a master that
            // already holds DrizzlePlayerHelper keeps a single stack.
            if (master && master.inventory && run.selectedDifficulty == sunnyDifficultyIndex && master.inventory.GetItemCount(RoR2Content.Items.DrizzlePlayerHelper) == 0) {
                master.inventory.GiveItem(RoR2Content.Items.DrizzlePlayerHelper, 1);
            }
        }

        public void RegisterDifficulties() {
            #region Thunderstorm
            // Each difficulty follows the same pattern: build the definition with its scaling
            // value, tokens, color and server tag, attach the icon, then register it to obtain its
            // index.
            thunderstormDifficultyDef = new DifficultyDef(
                scalingValue: 2.5f,
                nameToken: "RAINSOON_NAME",
                iconToken: "RAINSOON_ICON",
                descriptionToken: "RAINSOON_DESCRIPTION",
                color: new Color(0.68f, 0.36f, 0.31f),
                serverTag: "ts",
                countsAsHardMode: false
            );
            // The sprite is set directly from the bundle, and foundIconSprite is set to true to
            // mark that an icon is already present.
            thunderstormDifficultyDef.foundIconSprite = true;
            thunderstormDifficultyDef.iconSprite = assetBundle.LoadAsset<Sprite>("texDifficultyRainsoonIcon.png");

            thunderstormDifficultyIndex = DifficultyAPI.AddDifficulty(thunderstormDifficultyDef);
            #endregion
            #region Sunny
            // Sunny is given a scaling value of 0, and its scaling is also held at 1 by the
            // coefficient hook above.
            sunnyDifficultyDef = new DifficultyDef(
                scalingValue: 0f,
                nameToken: "SUNNY_NAME",
                iconToken: "SUNNY_ICON",
                descriptionToken: "SUNNY_DESCRIPTION",
                color: new Color(0.745f, 0.674f, 0.23f),
                serverTag: "su",
                countsAsHardMode: false
            );
            sunnyDifficultyDef.foundIconSprite = true;
            sunnyDifficultyDef.iconSprite = assetBundle.LoadAsset<Sprite>("texDifficultySunnyIcon.png");

            sunnyDifficultyIndex = DifficultyAPI.AddDifficulty(sunnyDifficultyDef);
            #endregion
            #region Calypso
            // Calypso and Tempest are the only two definitions with countsAsHardMode set to true.
            calypsoDifficultyDef = new DifficultyDef(
                scalingValue: 4.5f,
                nameToken: "CALYPSO_NAME",
                iconToken: "CALYPSO_ICON",
                descriptionToken: "CALYPSO_DESCRIPTION",
                color: new Color(0.733f, 0.47f, 0.909f),
                serverTag: "ca",
                countsAsHardMode: true
            );
            calypsoDifficultyDef.foundIconSprite = true;
            calypsoDifficultyDef.iconSprite = assetBundle.LoadAsset<Sprite>("texDifficultyCalypso.png");

            calypsoDifficultyIndex = DifficultyAPI.AddDifficulty(calypsoDifficultyDef);
            #endregion
            #region Tempest
            tempestDifficultyDef = new DifficultyDef(
                scalingValue: 6f,
                nameToken: "TEMPEST_NAME",
                iconToken: "TEMPEST_ICON",
                descriptionToken: "TEMPEST_DESCRIPTION",
                color: new Color(0.117f, 0.823f, 0.725f),
                serverTag: "te",
                countsAsHardMode: true
            );
            tempestDifficultyDef.foundIconSprite = true;
            tempestDifficultyDef.iconSprite = assetBundle.LoadAsset<Sprite>("texDifficultyTempest.png");

            tempestDifficultyIndex = DifficultyAPI.AddDifficulty(tempestDifficultyDef);
            #endregion
        }

        private void LanguageTokens() {

            #region Quote
            // These two keys replace existing death quote entries rather than adding new ones; {0}
            // is a format placeholder filled in when the quote is shown.
            LanguageAPI.Add("PLAYER_DEATH_QUOTE_16_2P", "Try playing on \"Sunny\" mode for an easier time.");
            LanguageAPI.Add("PLAYER_DEATH_QUOTE_16", "{0} would prefer to play on Sunny.");
            #endregion
            #region Thunderstorm
            // Text is registered under the token names already stored in each definition, so it
            // needs RegisterDifficulties to have run first or the definitions would be null.
            LanguageAPI.Add(thunderstormDifficultyDef.nameToken, "Thunderstorm");
            LanguageAPI.Add(thunderstormDifficultyDef.descriptionToken, "A moderate challenge. The planet grows restless." +
                "<style=cStack>\n \n" +
                ">Difficulty Scaling: <style=cIsHealth>+25%</style>" +
                "</style>");
            #endregion
            #region Sunny
            LanguageAPI.Add(sunnyDifficultyDef.nameToken, "Sunny");
            // Lines inside the cStack style appear as a smaller stat list under the description,
            // and the cIsHealing and cIsHealth styles color each value.
            LanguageAPI.Add(sunnyDifficultyDef.descriptionToken, "For players ages 5 and under. Have you ever touched a keyboard before?" +
                "<style=cStack>\n\n" +
                ">Player Health Regeneration: <style=cIsHealing>+50%</style> \n" +
                ">Player Damage Reduction: <style=cIsHealing>+38%</style> \n" +
                ">Difficulty Scaling: <style=cIsHealing>Removed</style>" +
                "</style>");
            #endregion
            #region Calypso
            LanguageAPI.Add(calypsoDifficultyDef.nameToken, "Calypso");
            LanguageAPI.Add(calypsoDifficultyDef.descriptionToken, "Brace yourself, for those who wish down to walk this path, are those who are willing to stand in the face of evil. " +
                "<style=cStack>\n\n" +
                ">Player Health Regeneration: <style=cIsHealth>-40%</style> \n" +
                ">Difficulty Scaling: <style=cIsHealth>+125%</style>  \n" + 
                ">Enemy Movement Speed: <style=cIsHealth>+30%</style> \n" +
                ">Enemy Crit Chance: <style=cIsHealth>+10%</style>" +
                "</style>");
            #endregion
            #region Tempest
            LanguageAPI.Add(tempestDifficultyDef.nameToken, "Tempest");
            LanguageAPI.Add(tempestDifficultyDef.descriptionToken, "Hell hath no fury like the planet's. The end is nigh. " +
                "<style=cStack>\n\n" +
                ">Player Health Regeneration: <style=cIsHealth>-40%</style> \n" +
                ">Difficulty Scaling: <style=cIsHealth>+200%</style> \n" +
                ">Enemy Movement Speed: <style=cIsHealth>+35%</style> \n" +
                ">Enemy Attack Speed: <style=cIsHealth>+25%</style> \n" +
                ">Enemy Crit Chance: <style=cIsHealth>+10%</style> \n" +
                ">Enemy Starting Items: <style=cIsHealth>Shattering Justice</style>" +
                "</style>");
            #endregion
        }

    }
}
