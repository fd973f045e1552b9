// Stand-in for DragonBones' EventObject and ListenerDelegate: the event an armature raises (a frame event by name, or the end of an animation).
namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string COMPLETE = "complete";
        public const string FRAME_EVENT = "frameEvent";

        public string type;
        public string name;
    }
}
