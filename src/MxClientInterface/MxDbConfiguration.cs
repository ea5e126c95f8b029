/*
 * An empty type whose MarshalByRefObject base lets remoting hand out proxies to it.
 */
using System;

namespace MxClientInterface
{
    public class MxDbConfiguration : MarshalByRefObject
    {
    }
}
