/*
 * Pairs whatever object a caller stores before a request with the Result obtained afterward; both
 * are plain read-write properties with no logic.
 */
using Dalsalia.GTResult;

namespace Dalsalia.Wellario.Authorize
{
    public class AsyncARKResult
    {
        private object mRequestBeforeState;
        private Result mResponseState;

        public object RequestBeforeState
        {
            get { return mRequestBeforeState; }
            set { mRequestBeforeState = value; }
        }

        public Result ResponseState
        {
            get { return mResponseState; }
            set { mResponseState = value; }
        }
    }
}
