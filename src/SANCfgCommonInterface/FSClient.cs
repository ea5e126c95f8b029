/*
 * An empty type whose MarshalByRefObject base lets remoting hand out proxies to it.
 */
using System;

namespace SANCfgCommonInterface
{
    public class FSClient : MarshalByRefObject
    {
    }
}
