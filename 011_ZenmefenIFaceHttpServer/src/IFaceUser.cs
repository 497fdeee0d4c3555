/*
 * A user built from user, fingerprint and attendance lines; TMP holds the text after "TMP=".
 */
using System.Collections.Generic;

namespace Zenmefen.IFaceHttpServer
{
    public interface IFaceUser
    {
        int UserId { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        string Card { get; set; }
        int Group { get; set; }
        string TMP { get; set; }
        List<IFaceAttlog> AttLogs { get; set; }
    }
}
