/*
 * Reads the SLFlags value from the product's key under HKEY_LOCAL_MACHINE as an unsigned integer.
 * It returns 0 when the key or value is absent, or when reading or parsing fails; failures are
 * logged as errors, not thrown.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using Talrotro.SmartClient.Util;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Collections.Specialized;

namespace Talrotro.SmartClient.Util
{
    public static class TalrotroWin32Registry
    {
        private static object GetValue(string key, string name)
        {
            // The key is opened read-only and disposed after the single read.
            using (RegistryKey jaltetraMachine = Registry.LocalMachine.OpenSubKey(key, false))
            {
                if (jaltetraMachine == null)
                    return null;
                return jaltetraMachine.GetValue(name);
            }
        }

        public static uint GetSLFlags()
        {
            uint flags = 0;
            try
            {
                // this will read from the 32-bit registry within a 64-bit OS
                object slflags = GetValue(@"SOFTWARE\Talrotro L.P.\SmartClient", "SLFlags");
                if (slflags != null)
                    flags = uint.Parse(slflags.ToString(), System.Globalization.NumberStyles.Integer);
            }
            catch (Exception x)
            {
                IDictionary d = new ListDictionary();
                d["Exception"] = x.ToString();
                Logger.WriteLine(ILoggingLevel.ERROR, d);
            }
            return flags;
        }
    }
}
