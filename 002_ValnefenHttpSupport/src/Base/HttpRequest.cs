/*
 * HTTP verbs that HttpHelper maps to HttpMethod when building requests.
 */
namespace Valnefen.HttpSupport.Base
{
    public enum HttpRequest
    {
        DELETE = 0,
        GET = 1,
        PATCH = 2,
        POST = 3,
        PUT = 4
    }
}
