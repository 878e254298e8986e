// The host's part that the example and the tests share: what the game does to start a run and spawn characters.
using RoR2;
using UnityEngine;

public static class Host {
    public static Run StartRun(DifficultyIndex difficultyIndex) {
        Run run = new GameObject("Run").AddComponent<Run>();
        run.selectedDifficulty = difficultyIndex;
        return run;
    }

    public static CharacterMaster SpawnMaster(string name, TeamIndex teamIndex) {
        GameObject masterObject = new GameObject(name);
        masterObject.AddComponent<Inventory>();
        CharacterMaster master = masterObject.AddComponent<CharacterMaster>();
        master.teamIndex = teamIndex;
        // Start is called by hand so onStartGlobal handlers see the master with its team and
        // inventory already set.
        master.Start();
        return master;
    }

    public static CharacterBody SpawnBody(string name, TeamIndex teamIndex) {
        GameObject bodyObject = new GameObject(name);
        // The team must be set before RecalculateStats so stat hooks can read it.
        bodyObject.AddComponent<TeamComponent>().teamIndex = teamIndex;
        CharacterBody body = bodyObject.AddComponent<CharacterBody>();
        body.baseMoveSpeed = 10;
        body.baseCrit = 1;
        body.baseAttackSpeed = 1;
        body.RecalculateStats();
        return body;
    }
}
