using FeedbackSunnyDifficulty;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class BaseTests {
    private static readonly Base plugin = new GameObject("FeedbackSunnyDifficulty").AddComponent<Base>();

    private static (float, float, float) BodyStats(string name, TeamIndex teamIndex) {
        // SpawnBody already ran RecalculateStats, so the stats include any stat hooks.
        CharacterBody body = Host.SpawnBody(name, teamIndex);
        return (body.moveSpeed, body.crit, body.attackSpeed);
    }

    [Fact]
    public void AwakeRegistersFourDifficultiesWithTheirIcons() {
        foreach (var (index, serverTag, scalingValue, hardMode, icon) in new[] {
            (plugin.thunderstormDifficultyIndex, "ts", 2.5f, false, "texDifficultyRainsoonIcon.png"),
            (plugin.sunnyDifficultyIndex, "su", 0f, false, "texDifficultySunnyIcon.png"),
            (plugin.calypsoDifficultyIndex, "ca", 4.5f, true, "texDifficultyCalypso.png"),
            (plugin.tempestDifficultyIndex, "te", 6f, true, "texDifficultyTempest.png") }) {
            DifficultyDef def = DifficultyCatalog.GetDifficultyDef(index);
            // The icon is checked by the sprite's name, which the stub asset bundle sets to the
            // asset's name.
            Assert.Equal((serverTag, scalingValue, hardMode, icon), (def.serverTag, def.scalingValue, def.countsAsHardMode, def.iconSprite.name));
        }
    }

    [Fact]
    public void NamesDescriptionsAndDeathQuotesAreReadBackByToken() {
        Assert.Equal("Calypso", Language.GetString("CALYPSO_NAME"));
        Assert.StartsWith("Hell hath no fury", Language.GetString("TEMPEST_DESCRIPTION"));
        // The quote's {0} slot takes the player's name.
        Assert.Equal("Ana would prefer to play on Sunny.", string.Format(Language.GetString("PLAYER_DEATH_QUOTE_16"), "Ana"));
        Assert.Equal("Try playing on \"Sunny\" mode for an easier time.", Language.GetString("PLAYER_DEATH_QUOTE_16_2P"));
    }

    [Fact]
    public void SunnyPinsScalingWhileOtherDifficultiesKeepTheGamesOwn() {
        foreach (DifficultyIndex index in new[] { plugin.sunnyDifficultyIndex, plugin.thunderstormDifficultyIndex }) {
            Run run = Host.StartRun(index);
            // 1800 s is 30 minutes. For Thunderstorm (scaling 2.5) that gives (1 + 2.5 * 30 / 20)
            // * (1 + 0.2 * 3) = 4.75 * 1.6 = 7.6, so ambient level 1 + 3 * 6.6 = 20.8 and floor
            // 20.
            run.fixedTime = 1800;
            run.stageClearCount = 3;
            run.RecalculateDifficultyCoefficent();
            if (index == plugin.sunnyDifficultyIndex) {
                // Sunny holds every value at 1 whatever the time and stage count.
                Assert.Equal((1f, 1f, 1f, 1), (run.difficultyCoefficient, run.compensatedDifficultyCoefficient, run.ambientLevel, run.ambientLevelFloor));
            } else {
                Assert.True(run.difficultyCoefficient > 1 && run.ambientLevelFloor > 1);
            }
        }
    }

    [Fact]
    public void SunnyGivesAPlayerOneHelperOnTheServerOnly() {
        // Three cases: Sunny on the server gives one helper, Sunny off the server gives none, and
        // another difficulty gives none.
        foreach (var (index, server, helpers) in new[] { (plugin.sunnyDifficultyIndex, true, 1), (plugin.sunnyDifficultyIndex, false, 0), (plugin.thunderstormDifficultyIndex, true, 0) }) {
            NetworkServer.active = server;
            Run run = Host.StartRun(index);
            CharacterMaster master = Host.SpawnMaster("Player", TeamIndex.Player);
            var player = master.gameObject.AddComponent<PlayerCharacterMasterController>();
            run.AddPlayer(player);
            // The stub raises the event on each call, so expecting one helper checks that a second
            // call gives no second item.
            run.AddPlayer(player);
            Assert.Equal(helpers, master.inventory.GetItemCount(RoR2Content.Items.DrizzlePlayerHelper));
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CalypsoAndTempestSpeedUpMonstersAndTempestAddsFury(bool tempest) {
        // Only the Run is started; its selected difficulty is all that tells Calypso from Tempest
        // here.
        Host.StartRun(tempest ? plugin.tempestDifficultyIndex : plugin.calypsoDifficultyIndex);
        float attackSpeed = tempest ? 1.25f : 1f;
        // Base stats are 10 move, 1 crit, 1 attack speed. A Lemurian gets moveSpeedMultAdd 0.3 and
        // critAdd 10, so 10 * 1.3 = 13 and 1 + 10 = 11. Tempest adds attackSpeedMultAdd 0.25,
        // giving 1.25.
        Assert.Equal((13f, 11f, attackSpeed), BodyStats("LemurianBody(Clone)", TeamIndex.Monster));
        // The Brother keeps base move speed and crit but still gets Tempest's attack speed.
        Assert.Equal((10f, 1f, attackSpeed), BodyStats("BrotherBody(Clone)", TeamIndex.Monster));
        // Player-team bodies keep all base stats.
        Assert.Equal((10f, 1f, 1f), BodyStats("CommandoBody(Clone)", TeamIndex.Player));
        // The item is given when a monster master starts, and only under Tempest.
        Assert.Equal(tempest ? 1 : 0, Host.SpawnMaster("Lemurian", TeamIndex.Monster).inventory.GetItemCount(RoR2Content.Items.ArmorReductionOnHit));
        Assert.Equal(0, Host.SpawnMaster("Player", TeamIndex.Player).inventory.GetItemCount(RoR2Content.Items.ArmorReductionOnHit));
    }
}
