/*
 * Base request options: a group id and cache time-out, with UpdateArgs for subclasses to add
 * request arguments.
 */
using System.Collections;

namespace EvrarioRequests
{
    public class BaseOptions
    {
        public string requestGroupId;
        public int cacheTimeOut;

        public virtual void UpdateArgs(Hashtable args)
        {
        }
    }
}
