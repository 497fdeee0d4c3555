// Stand-in for BrirariaWebserviceHelper (not in the repository, served by no registry): asks the maker's service whether
// a device serial belongs to one of its clocks. That service can't be reached from here, so no serial is confirmed:
// the answer is never "ok".
namespace BrirariaWebserviceHelper
{
    public static class BrirariaWebserviceHelper
    {
        public static string CheckStFaceZSerial(string serial, string address)
        {
            return string.Empty;
        }
    }
}
