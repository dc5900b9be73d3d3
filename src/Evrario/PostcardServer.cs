/*
 * Wraps the postcards endpoint: GetPostcards queues the request through BaseServer and routes the
 * error hashtable or the parsed response to the delegate's fail or success method.
 */
using System.Collections;
using Core.Utils;

namespace Evrario
{
    public class PostcardServer : BaseServer
    {
        private IDelegate m_delegate;

        public PostcardServer(IDelegate myDelegate) : base(myDelegate as RequestBaseBehaviour)
        {
            m_delegate = myDelegate;
        }

        public void GetPostcards()
        {
            Send("postcards", m_delegate.GetPostcardsFail, m_delegate.GetPostcardsSuccess);
        }

        public interface IDelegate
        {
            void GetPostcardsSuccess(ResponseObjectHandler objHandler);
            void GetPostcardsFail(Hashtable error);
        }
    }
}
