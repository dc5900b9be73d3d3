/*
 * Base for endpoint wrappers: Send queues a GET on the Server singleton with the given error and
 * success callbacks and no disk cache.
 */
using System;
using System.Collections;
using Core.Utils;

namespace Evrario
{
    public class BaseServer
    {
        public BaseServer(RequestBaseBehaviour owner)
        {
        }

        protected void Send(string endpoint, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback)
        {
            MonoSingleton<Server>.Instance.QueueRequest(new Request { endpoint = endpoint }, null, errorCallback, successCallback, null, 0);
        }
    }
}
