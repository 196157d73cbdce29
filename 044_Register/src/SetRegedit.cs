using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace Register
{
    class SetRegedit
    {
        /// <summary>
        /// 设置自动启动
        /// </summary>
        static void Main(string[] args)
        {
            // With no arguments the program exits silently.
            if (args.Length != 0)
            {
                try
                {
                    string operatorId = args[0];
                    // Fewer than three arguments throws here and is reported by the catch below.
                    string exeName = args[1];
                    string exePath = args[2];
                    string AutoRun = operatorId;
                    AutoRunWhenStart(exeName, exePath, AutoRun);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }              
                
            }
                return;
        }

        /// <summary>
        /// 开机启动
        /// </summary> 
        /// <param name="exeName">程序名</param> 
        /// <param name="exePath">程序路径</param> 
        /// <param name="strAutoRun">设置开机是否启动</param> 
        public static void AutoRunWhenStart(string exeName, string exePath, string strAutoRun)
        {
            RegistryKey regLocalMachine = Registry.LocalMachine;
            try
            {
                // Writing under LocalMachine needs administrator rights; without them this throws
                // and the message box shows why.
                RegistryKey reg= regLocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");

                // Only the exact, case-sensitive strings "True" and "False" act; any other value
                // leaves the startup entry untouched.
                if (strAutoRun == "True")//开机启动
                {
                    reg.SetValue(exeName, exePath);
                    regLocalMachine.Close();
                }
                else if (strAutoRun == "False")//开机不启动
                {
                    // Passing false means a missing entry is not an error, so removing twice is
                    // harmless.
                    reg.DeleteValue(exeName, false);
                    regLocalMachine.Close();
                }
              
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return;
        }
    }
}
