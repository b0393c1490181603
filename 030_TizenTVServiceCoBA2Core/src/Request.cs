/*
 * Abstract base for requests, holding the type, id and parent that CancelManager matches on.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA2.BPI;

namespace Tizen.TV.Service.CoBA2.Core
{
    abstract class Request
    {
        public RequestType type;
        public string id;
        public Component parent;

        protected Request() {}
    }
}
