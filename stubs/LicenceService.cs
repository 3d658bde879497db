// Stand-in for the licence web service's client proxy (info.prisania.www): the real service
// cannot be reached here. It always refuses a key and records no install anywhere.
namespace CommOp.info.prisania.www
{
    public class RegInfo
    {
        public string Volume, MacAddress, CpuId, Build, AssemblyName, AppID, Key, OS;
    }

    public class InstallInfo
    {
        public string Volume, MacAddress, CpuId, Build, AssemblyName, AppID, OS;
    }

    public class RegResult
    {
        public bool Valid;
    }

    public class ALDERELReg
    {
        public RegResult RegisterApp(RegInfo info)
        {
            return new RegResult { Valid = false };
        }

        public void InstallApp(InstallInfo info)
        {
        }
    }
}
