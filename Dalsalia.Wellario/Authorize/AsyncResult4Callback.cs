/*
 * A hand-settable IAsyncResult whose members are plain auto-properties, plus an extra Ex property
 * that carries an exception alongside the state.
 */
using System;
using System.Threading;

namespace Dalsalia.Wellario.Authorize
{
    public class AsyncResult4Callback : IAsyncResult
    {
        public bool IsCompleted { get; set; }
        public WaitHandle AsyncWaitHandle { get; set; }
        public object AsyncState { get; set; }
        public bool CompletedSynchronously { get; set; }
        public Exception Ex { get; set; }
    }
}
