/*
 * Holds one set of feature flags as string pairs, tagged with UUID, domain, application,
 * component, hash and last-updated strings. ConfigSettings.UpdateFeatureSet reads the flags
 * through GetFeatureAsBool.
 */
using System.Collections.Generic;

namespace Talrotro.SmartClient.Util
{
    public class FeatureSet
    {
        public FeatureSet(string uuid, string domain, string app, string component, string hash, string lastUpdated, IDictionary<string, string> features) 
        {
            this.UUID = uuid;
            this.Domain = domain;
            this.Application = app;
            this.Component = component;
            this.Hash = hash;
            this.LastUpdated = lastUpdated;
            this.Features = features;
        }

        public string UUID { get; private set; }
        public string Domain { get; private set; }
        public string Application { get; private set; }
        public string Component { get; private set; }
        public string Hash { get; private set; }
        public string LastUpdated { get; private set; }
        public IDictionary<string, string> Features { get; private set; }

        /// <summary>
        /// Every unclear case gives false: a null map, a missing key, or a value that bool.TryParse
        /// rejects. For example "True" gives true, while "1" or "yes" gives false.
        /// </summary>
        public bool GetFeatureAsBool(string featureName)
        {
            if(this.Features == null)
            {
                return false;
            }
            if(this.Features.TryGetValue(featureName, out var featureValue))
            {
                if(bool.TryParse(featureValue, out var featureBoolValue))
                {
                    return featureBoolValue;
                }
            }
            return false;
        }
    }
}
