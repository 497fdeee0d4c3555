namespace BRIRARIA.Utils
{
    public delegate void ErrorEventHandler(object socket);

    public delegate void DisconnectedEventHandler(object socket);
    public delegate void ReceiveTextEventHandler(ReceiveTextEventArgs receiveTextEventArgs);
}
