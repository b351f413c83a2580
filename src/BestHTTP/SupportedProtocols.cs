/*
 * Tells plain HTTP apart from WebSocket; HTTP is the zero default.
 */
namespace BestHTTP
{
    internal enum SupportedProtocols
    {
        HTTP,
        WebSocket
    }
}
