// Stand-in for the BepInEx mod loader: only what Base.cs names.
using System;
using UnityEngine;

namespace BepInEx {
    /// <summary>
    /// Empty here; BepInEx's BaseUnityPlugin offers Config and Logger.
    /// </summary>
    public class BaseUnityPlugin : MonoBehaviour { }

    public class BepInPlugin : Attribute {
        public BepInPlugin(string GUID, string Name, string Version) { }
    }

    public class BepInDependency : Attribute {
        public enum DependencyFlags { HardDependency = 1 }

        public BepInDependency(string DependencyGUID, DependencyFlags Flags) { }
    }
}

namespace BepInEx.Configuration {
    public class ConfigFile { }
}

namespace BepInEx.Bootstrap {
    public static class Chainloader { }
}
