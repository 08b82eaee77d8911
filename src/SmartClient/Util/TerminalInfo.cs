/*
 * Plain holder for integer terminal, firm and user identifiers and a proxy port; it has no logic
 * or checks, so every property reads 0 until something sets it.
 */
namespace Talrotro.SmartClient.Util
{
    public class TerminalInfo
    {
        public int    SecureProxyPort
        {
            set;
            get;
        }

        public int SerialNumber
        {
            get;
            set;
        }

        public int SID
        {
            get;
            set;
        }

        public int SIDInstance
        {
            get;
            set;
        }

        public int FirmID
        {
            get;
            set;
        }

        public int UserUUID
        {
            get;
            set;
        }

        public int UserFirmID
        {
            get;
            set;
        }

        public int UserSID
        {
            get;
            set;
        }

        public int UserSIDInstance
        {
            get;
            set;
        }
    }
}
