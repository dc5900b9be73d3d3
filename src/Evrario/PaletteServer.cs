/*
 * Queues the palettes endpoint and hands the error hashtable or the response to the delegate. The
 * delegate is also passed to BaseServer as a RequestBaseBehaviour, which the as cast makes null
 * when it is not one.
 */
using System;
using System.Collections;
using Core.Utils;

namespace Evrario
{
    public class PaletteServer : BaseServer
    {
        private IDelegate m_delegate;

        public PaletteServer(IDelegate myDelegate) : base(myDelegate as RequestBaseBehaviour)
        {
            m_delegate = myDelegate;
        }

        public void GetPalettes(Type paletteType)
        {
            Send("palettes", m_delegate.GetPaletteFail, m_delegate.GetPaletteSuccess);
        }

        public interface IDelegate
        {
            void GetPaletteSuccess(ResponseObjectHandler objHandler);
            void GetPaletteFail(Hashtable error);
        }
    }
}
