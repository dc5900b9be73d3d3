/*
 * One server call; Server.Send turns args into the query string for GET or a JSON body for POST.
 */
using System.Collections;

namespace Evrario
{
    public class Request
    {
        public string method = "GET";
        public string endpoint;
        public bool cacheToDisk;
        public CacheSearchCriteria hitCacheSearch;
        public RequestData requestData = new RequestData();

        public class RequestData
        {
            public Hashtable args = new Hashtable();
        }
    }
}
