// Stand-in for UnityEngine's LayerMask: the project's layer table (Unity's built-in layers plus the game's own).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "Player", 8 },
            { "Chest", 9 },
            { "Barrier", 10 },
        };

        // The layer's number, or -1 for a name that is not in the table.
        public static int NameToLayer(string layerName)
        {
            int layer;
            return layerName != null && layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }
}
