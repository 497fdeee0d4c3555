/*
 * One attendance record: user ID, timestamp and status number.
 */
using System;

namespace Zenmefen.IFaceHttpServer
{
    public interface IFaceAttlog
    {
        int UserId { get; set; }
        DateTime DateTime { get; set; }
        int Status { get; set; }
    }
}
