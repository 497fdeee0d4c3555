/*
 * Delegates for socket error, disconnect and received-text events; the first two get the socket as
 * an untyped object.
 */
namespace BRIRARIA.Utils
{
    using ReceiveTextEventArgs = Briraria.LockAdaptor.Controls.ReceiveTextEventArgs;

    public delegate void ErrorEventHandler(object socket);

    public delegate void DisconnectedEventHandler(object socket);
    public delegate void ReceiveTextEventHandler(ReceiveTextEventArgs receiveTextEventArgs);
}
