// Stand-in for UnityEngine.UI's Selectable and ColorBlock: the interactable flag and the state colours of a control.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }

        public Color disabledColor { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;
        // Unity's default block: white when normal, grey and half transparent when disabled.
        private ColorBlock m_Colors = new ColorBlock
        {
            normalColor = new Color(1f, 1f, 1f, 1f),
            disabledColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 128f / 255f)
        };

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public ColorBlock colors
        {
            get { return m_Colors; }
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }
    }
}
