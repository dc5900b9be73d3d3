using System;
using System.Collections;
using Core.Utils;

namespace Evrario
{
    public class BaseServer
    {
        private readonly RequestBaseBehaviour m_owner;

        public BaseServer(RequestBaseBehaviour owner)
        {
            m_owner = owner;
        }

        // Answers reach the callbacks only while the behaviour that asked, if any, is alive.
        protected void Send(string endpoint, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback)
        {
            MonoSingleton<Server>.Instance.QueueRequest(new Request { endpoint = endpoint }, null,
                error => { if (IsAlive()) errorCallback(error); },
                handler => { if (IsAlive()) successCallback(handler); }, null, 0);
        }

        private bool IsAlive()
        {
            return (object)m_owner == null || m_owner;
        }
    }
}
