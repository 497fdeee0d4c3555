using System;

namespace Zenmefen.IFaceHttpServer
{
    public class FaceAttlog : IFaceAttlog
    {
        public int UserId { get; set; }
        public DateTime DateTime { get; set; }
        public int Status { get; set; }
    }
}
