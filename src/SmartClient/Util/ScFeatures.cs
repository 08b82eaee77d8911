/*
 * Feature flag names used as keys in FeatureSet.Features; ConfigSettings.UpdateFeatureSet reads
 * the first three of them.
 */
namespace Talrotro.SmartClient.Util
{
    public class ScFeatures
    {
        public const string DISABLE_DISC_CLEANUP = "FEAT_SC_DISABLE_DISC_CLEANUP";
        public const string ENABLE_HITS_REPORTING = "FEAT_SC_ENABLE_HITS_REPORTING";
        public const string ENABLE_DEBUG_TRACE = "FEAT_SC_ENABLE_DEBUG_TRACE";
        public const string PRESTART_WEBVIEW = "FEAT_SC_PRESTART_WEBVIEW";
    }
}
