/*
 * Install progress callbacks Started, Completed and Failed, plus a write-only setting.
 */
namespace Talrotro.SmartClient.Util
{
    public interface IInstallationProgress
    {
        void Started();
        void Completed();
        void Failed();
        bool FireAppOnProgressStart { set; }
    }
}
