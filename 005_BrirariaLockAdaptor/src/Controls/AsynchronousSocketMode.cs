/*
 * Declares the socket role and the delegates for connect, disconnect, error and received-text
 * events; the first three pass the socket as a plain object that handlers must cast.
 */
namespace Briraria.LockAdaptor.Controls
{
    public enum AsynchronousSocketMode
    {
        Server,
        Client,
    }

    public delegate void ConnectedEventHandler(object socket);
    public delegate void DisconnectedEventHandler(object socket);
    public delegate void ErrorEventHandler(object socket);
    public delegate void ReceiveTextEventHandler(ReceiveTextEventArgs receiveTextEventArgs);
}
