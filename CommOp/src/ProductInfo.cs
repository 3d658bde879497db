/*
 * Holds the product's constant identity strings and two calls to a remote registration web
 * service. IsCorrect packs machine identifiers (volume serial, MAC address, CPU id), the build
 * version, the assembly name, the app ID, the OS and the entered key into one request, then
 * returns the service's validity flag. Install sends the same data without a key, on a separate
 * thread. Neither call shares mutable state.
 */
using System;

namespace CommOp
{
    /// <summary>
    ///产品信息
    /// </summary>
    public class ProductInfo
    {
        public const string Publisher = "PrisaNia";
        public const string ApplicationName = "Comm Operator";
        public const string VersionForRegister = "0";

        public const string AppID = "YOUR_APP_ID";

        public const string DefaultBuyUrl = @"https://order.shareit.com/cart/add?vendorid=YOUR_VENDOR_ID&PRODUCT[YOUR_PRODUCT_ID]=1";
        public const string HELP_FILENAME = @"CommOp.chm";

        public const string CONFIG_FILE = @"CommOp.cfg";

        /// <summary>
        /// 是否为正确的序列号
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static bool IsCorrect(string code)
        {
            // Starts false so that every failure path reports the key as invalid.
            bool blnRtn = false;
            try
            {
                info.prisania.www.RegInfo objRegInfo = new info.prisania.www.RegInfo();
                // The fields are filled the same way in InstallThread, so both service calls
                // describe the machine identically.
                objRegInfo.Volume = ALDERELLib.MachineInfo.GetVolumeSerial("");
                objRegInfo.MacAddress = ALDERELLib.MachineInfo.GetMACAddress();
                objRegInfo.CpuId = ALDERELLib.MachineInfo.GetCPUId();
                objRegInfo.Build = HelpFunction.GetBuildVersion();
                objRegInfo.AssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                objRegInfo.AppID = ProductInfo.AppID;

                objRegInfo.Key = code;
                objRegInfo.OS = System.Environment.OSVersion.ToString();

                info.prisania.www.ALDERELReg objRegister = new info.prisania.www.ALDERELReg();
                // A synchronous web-service call that blocks the caller until the service answers
                // or throws.
                info.prisania.www.RegResult regResult = objRegister.RegisterApp(objRegInfo);

                blnRtn = regResult.Valid;
            }
            catch (Exception)
            {
                // Any exception, from the network, the service or a machine-info lookup, ends
                // here, so to the caller a lost connection looks the same as a wrong key.
                blnRtn = false;

                System.Windows.Forms.MessageBox.Show("Fail to connect with our server! Please visit http://www.prisania.example/register.htm for help", ProductInfo.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }

            return blnRtn;
        }

        public static void Install()
        {
            // A new Thread is foreground by default, so the process waits for it to finish, while
            // Install itself returns at once.
            System.Threading.Thread objThread = new System.Threading.Thread(new System.Threading.ThreadStart(InstallThread));
            objThread.Start();
        }

        private static void InstallThread()
        {
            info.prisania.www.InstallInfo objRegInfo = new info.prisania.www.InstallInfo();
            objRegInfo.Volume = ALDERELLib.MachineInfo.GetVolumeSerial("");
            objRegInfo.MacAddress = ALDERELLib.MachineInfo.GetMACAddress();
            objRegInfo.CpuId = ALDERELLib.MachineInfo.GetCPUId();
            objRegInfo.Build = HelpFunction.GetBuildVersion();
            objRegInfo.AssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            objRegInfo.AppID = ProductInfo.AppID;
            objRegInfo.OS = System.Environment.OSVersion.ToString();

            info.prisania.www.ALDERELReg obj = new info.prisania.www.ALDERELReg();
            // The service's reply is not read.
            obj.InstallApp(objRegInfo);
            // Written only if InstallApp returned without throwing.
            System.Diagnostics.Trace.WriteLine("Comm Operator Installed");
        }
    }
}
