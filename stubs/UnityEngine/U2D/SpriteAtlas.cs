// Stand-in for UnityEngine.U2D's SpriteAtlas: there is no art, so every sprite asked for is a blank placeholder with that name.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name)
        {
            Sprite sprite = new Sprite();
            sprite.name = name;
            return sprite;
        }
    }
}
