/*
 * Keeps the patch count as the Version value under HKCU\Software\Patcher; the Software key is
 * opened once in the static constructor and reused.
 */
using Microsoft.Win32;
using System;

namespace MilaVik
{
    class Regedit
    {
        private static RegistryKey software;

        static Regedit()
        {
            software = Registry.CurrentUser.CreateSubKey("Software"); //Get Software
        }

        public static int Read()
        {
            int value;
            using (RegistryKey patcher = software.CreateSubKey("Patcher")) //Get subkey
            {
                // A missing value reads as null, which Convert.ToInt32 turns into 0.
                value = Convert.ToInt32(patcher.GetValue("Version"));
            }
            return value;
        }

        public static void Write(int version)
        {
            using (RegistryKey patcher = software.CreateSubKey("Patcher")) //Get subkey
            {
                // An int is stored as a DWORD.
                patcher.SetValue("Version", version);
            }
        }
    }
}
