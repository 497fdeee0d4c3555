// Stand-in for the enums of the clock vendor's device library BrirariaClocks (not in the repository, served by no registry).
// Members are the names the project's code uses.
namespace BrirariaClocks
{
    public enum ProtocolType { A, P101, P251, WinKartII, BRIRARIA_BioRDR }

    public enum ClockGetIoImagesState { Disabled }

    public enum NetworkModuleType { TibboNetworkModule }

    public enum DateType { Solar, Christ, Menu, Georgian = Christ, Miladi = Christ }
}
