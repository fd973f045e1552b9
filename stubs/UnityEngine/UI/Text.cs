// Stand-in for UnityEngine.UI's Text: holds its string and font.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private string m_Text = "";
        private Font m_Font;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }
    }
}
