using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace ZalraNix.Helper
{
    /// <summary>
    /// 本机信息：机器码、IP、计算机名
    /// </summary>
    public static class BzHardware
    {
        /// <summary>
        /// 机器码：由网卡物理地址与计算机名计算，同一台机器不变
        /// </summary>
        public static string ComputerId
        {
            get
            {
                // Only non-loopback adapters whose MAC is non-empty and not all zeros are kept.
                // Sorting makes the id independent of adapter order, but adding or removing an
                // adapter changes it.
                string macs = string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(n => n.GetPhysicalAddress().ToString())
                    .Where(m => m.Length > 0 && m.Trim('0').Length > 0)
                    .OrderBy(m => m));
                // The result is Md5Str16 of the form "MAC1,MAC2|MachineName".
                return Md5Helper.Md5Str16(macs + "|" + GetComputerName());
            }
        }

        /// <summary>
        /// 本机网络 IPv4 地址（非回环）
        /// </summary>
        public static string GetComputerIp()
        {
            foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Returns the first IPv4 address of the first adapter that is up and not loopback.
                // With none found it returns "".
                if (n.OperationalStatus != OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                foreach (UnicastIPAddressInformation a in n.GetIPProperties().UnicastAddresses)
                {
                    if (a.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a.Address))
                        return a.Address.ToString();
                }
            }
            return "";
        }

        public static string GetComputerName()
        {
            return Environment.MachineName;
        }
    }
}
