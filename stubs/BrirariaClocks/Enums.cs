// Stand-in for the enums of the clock vendor's device library BrirariaClocks (not in the repository, served by no registry).
// Members are the names the project's code uses; names meaning the same thing share a value.
namespace BrirariaClocks
{
    public enum ProtocolType { A, P101, P251, WinKartII, BRIRARIA_BioRDR }

    public enum ClockGetIoImagesState { Disabled }

    public enum NetworkModuleType { TibboNetworkModule }

    public enum DateType { Solar, Christ, Menu, Georgian = Christ, Miladi = Christ }

    public enum IOType { None, In, Out, Virtual, Unknown = None, Enter = In, Input = In, Exit = Out, CheckOut = Out }

    public enum RecordType { Normal, OnLeave, Mission }

    public enum PCCheckType { Unlocked, Locked }

    public enum ClockRecordVersion { Rec13 }
}
