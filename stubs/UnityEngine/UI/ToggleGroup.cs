// Stand-in for UnityEngine.UI's ToggleGroup: at most one of its toggles (the Toggles under it) is on.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unity's ToggleGroup keeps a list that toggles register with. This stub keeps no list: on
    /// each call it walks every descendant and keeps the Toggles whose group resolves to it.
    /// </summary>
    public class ToggleGroup : UIBehaviour
    {
        internal bool AnyOtherOn(Toggle toggle)
        {
            foreach (Toggle t in Members())
            {
                if (t != toggle && t.isOn)
                {
                    return true;
                }
            }
            return false;
        }

        internal void TurnOthersOff(Toggle toggle)
        {
            foreach (Toggle t in Members())
            {
                if (t != toggle && t.isOn)
                {
                    t.isOn = false;
                }
            }
        }

        private List<Toggle> Members()
        {
            List<Toggle> found = new List<Toggle>();
            Collect(transform, found);
            return found;
        }

        private void Collect(Transform parent, List<Toggle> found)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                foreach (Toggle t in child.gameObject.GetComponents<Toggle>())
                {
                    if (t.group == this)
                    {
                        found.Add(t);
                    }
                }
                Collect(child, found);
            }
        }
    }
}
