// Stand-in for the NITGEN fingerprint SDK's COM library UCBioBSPCOMLib. Part 003 only declares fields of these types
// (HardwareService.cs) and calls no member of them, so the types are all there is.
namespace UCBioBSPCOMLib
{
    public class UCBioBSP
    {
    }

    public interface IFPData
    {
    }

    public interface IDevice
    {
    }

    public interface IExtraction
    {
    }

    public interface IFastSearch
    {
    }

    public interface IMatching
    {
    }
}
