// Stand-in for UnityEngine.LayerMask with the project's named layers (Unity's built-in ones; the host names more).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only NameToLayer and the int conversions exist here. Unity's LayerMask also offers GetMask
    /// and LayerToName.
    /// </summary>
    public struct LayerMask
    {
        internal static readonly Dictionary<string, int> names = new Dictionary<string, int>();

        int mask;

        static LayerMask() { ResetNames(); }

        internal static void ResetNames()
        {
            names.Clear();
            names["Default"] = 0;
            names["TransparentFX"] = 1;
            names["Ignore Raycast"] = 2;
            names["Water"] = 4;
            names["UI"] = 5;
        }

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask m) { return m.mask; }

        public static implicit operator LayerMask(int intVal) { return new LayerMask { mask = intVal }; }

        public static int NameToLayer(string layerName) { return names.TryGetValue(layerName, out int layer) ? layer : -1; }

    }
}
