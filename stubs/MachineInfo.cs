// Stand-in for the maker's ALDERELLib library: reads this machine's ids for the licence check.
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace ALDERELLib
{
    public static class MachineInfo
    {
        /// <summary>
        /// The machine id of this system (the drive argument is not used).
        /// </summary>
        public static string GetVolumeSerial(string drive)
        {
            return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
        }

        public static string GetMACAddress()
        {
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length > 0);
            return nic == null ? "" : nic.GetPhysicalAddress().ToString();
        }

        public static string GetCPUId()
        {
            if (File.Exists("/proc/cpuinfo"))
            {
                string line = File.ReadAllLines("/proc/cpuinfo").FirstOrDefault(l => l.StartsWith("model name"));
                if (line != null)
                    return line.Substring(line.IndexOf(':') + 1).Trim();
            }
            return Environment.ProcessorCount.ToString();
        }
    }
}
