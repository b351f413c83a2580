/*
 * Names the HTTP request verbs on offer; Get is the zero default.
 */
namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch
    }
}
