// Stand-in for UnityEngine.Networking's UnityWebRequestAsyncOperation: what a coroutine yields on until the request has ended.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal void Finish()
        {
            progress = 1f;
            isDone = true;
        }
    }
}
