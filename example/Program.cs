// The host's part, over the stand-in in stubs/: what BepInEx and the game do to load the plug-in and play a run.
using System;
using System.Linq;
using FeedbackSunnyDifficulty;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

// Set before the plug-in loads so that the player setup below counts as server-side, which the
// Sunny helper needs.
NetworkServer.active = true;
// AddComponent runs the plug-in's Awake, so the difficulties are registered before the catalog is
// read below.
new GameObject("FeedbackSunnyDifficulty").AddComponent<Base>();

// Catalog indices are list positions 0 to count-1, so names[i] and defs[i] line up with
// DifficultyIndex i.
var defs = Enumerable.Range(0, DifficultyCatalog.difficultyCount).Select(i => DifficultyCatalog.GetDifficultyDef((DifficultyIndex)i)).ToList();
var names = defs.Select(def => Language.GetString(def.nameToken)).ToList();
for (int i = 0; i < defs.Count; i++) {
    Console.WriteLine($"{names[i]} [{defs[i].serverTag}] scaling {defs[i].scalingValue}, icon {(defs[i].iconSprite ? defs[i].iconSprite.name : "none")}\n{Language.GetString(defs[i].descriptionToken)}\n");
}
// The argument must match a display name exactly; an unknown name gives -1 and the usage line.
int chosen = names.IndexOf(args.Length > 0 ? args[0] : "");
if (chosen < 0) {
    Console.WriteLine("Choose one of: " + string.Join(", ", names));
    // xUnit tests that load the plug-in once through the stubbed game, then check what it
    // registers and how its hooks change runs, masters and bodies. The static plugin field is set
    // when the class is first used, so its Awake runs once and its catalog entries and hooks stay
    // in place for every test. Each test starts its own Run, which through the stub's Awake
    // replaces Run.instance, and sets NetworkServer.active where the result depends on it.
    return 1;
}
Run run = Host.StartRun((DifficultyIndex)chosen);

CharacterMaster player = Host.SpawnMaster("Player", TeamIndex.Player);
// AddPlayer raises onPlayerFirstCreatedServer, where the helper item count printed next is
// decided.
run.AddPlayer(player.gameObject.AddComponent<PlayerCharacterMasterController>());
Console.WriteLine($"DrizzlePlayerHelper: {player.inventory.GetItemCount(RoR2Content.Items.DrizzlePlayerHelper)}");

foreach (var (name, teamIndex) in new[] { ("LemurianBody(Clone)", TeamIndex.Monster), ("BrotherBody(Clone)", TeamIndex.Monster), ("CommandoBody(Clone)", TeamIndex.Player) }) {
    // The player body reuses the player's master, so its inventory is the one already set up.
    CharacterMaster master = teamIndex == TeamIndex.Player ? player : Host.SpawnMaster(name, teamIndex);
    CharacterBody body = Host.SpawnBody(name, teamIndex);
    Console.WriteLine($"{name}: move speed {body.moveSpeed}, crit {body.crit}, attack speed {body.attackSpeed}, ArmorReductionOnHit {master.inventory.GetItemCount(RoR2Content.Items.ArmorReductionOnHit)}");
}
foreach (int minutes in new[] { 0, 10, 30 }) {
    // Only time moves; stageClearCount stays 0. At 10 minutes with scaling 2.5 and no hook, the
    // coefficient is 1 + 2.5 * 10 / 20 = 2.25 and ambient level 1 + 3 * 1.25 = 4.75.
    run.fixedTime = minutes * 60;
    run.RecalculateDifficultyCoefficent();
    Console.WriteLine($"{minutes} min: difficulty {run.difficultyCoefficient}, ambient level {run.ambientLevel}");
}
// The quote has a {0} slot for the player's name.
Console.WriteLine(string.Format(Language.GetString("PLAYER_DEATH_QUOTE_16"), player.name));
return 0;
