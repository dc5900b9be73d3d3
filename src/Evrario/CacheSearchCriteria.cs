/*
 * Cache search options that a Request holds in its hitCacheSearch field.
 */
using System;

namespace Evrario
{
    public class CacheSearchCriteria
    {
        public Type type;
        public bool includeInServerResponse;
    }
}
