// Stand-in for UnityEngine.Networking's UploadHandler and UploadHandlerRaw: the bytes sent as a request body.
namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] body;
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            body = data;
        }
    }
}
