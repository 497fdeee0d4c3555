using System.Collections.Generic;

namespace Zenmefen.IFaceHttpServer
{
    public class FaceUser : IFaceUser
    {
        public int UserId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Card { get; set; }
        public int Group { get; set; }
        public string TMP { get; set; }
        public List<IFaceAttlog> AttLogs { get; set; }
    }
}
