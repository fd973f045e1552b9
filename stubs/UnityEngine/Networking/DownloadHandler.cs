// Stand-in for UnityEngine.Networking's DownloadHandler and DownloadHandlerBuffer: keeps the response body.
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] received;

        // The body as UTF-8 text; empty when nothing was received.
        public string text
        {
            // Always UTF-8, whereas Unity takes the charset from the Content-Type header when
            // there is one.
            get { return received == null ? "" : Encoding.UTF8.GetString(received); }
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
