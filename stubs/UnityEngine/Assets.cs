// Stand-in for UnityEngine's asset types: there is no art, so these are blank placeholders named after their path
// (TextAsset holds real text).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    /// <summary>
    /// Unlike Unity's Texture2D, it has no width or height.
    /// </summary>
    public class Texture2D : Texture
    {
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
    }

    // Silent: a clip lasts one second.
    public class AudioClip : Object
    {
        public float length
        {
            get { return 1f; }
        }
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset(string text)
        {
            m_Text = text ?? "";
        }

        public string text
        {
            get { return m_Text; }
        }
    }
}
