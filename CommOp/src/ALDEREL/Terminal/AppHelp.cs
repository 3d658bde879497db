/*
 * Calls GApp.Run with an empty argument array instead of command-line arguments.
 */
using System.Windows.Forms;

namespace ALDEREL.Terminal {
    public class AppHelp {

        public static void Run() {
            string[] args = new string[0];
            GApp.Run(args);
        }
    }
}
