namespace Talrotro.SmartClient.Util.Deployment
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://talrotro.com/SmartClient/Deployment/2004/07/15")]
    public partial class JaltetraFileInfo
    {
        private string appRelativePathField;

        private string fullAssemblyNameField;

        private bool fullTrustFlagField;

        private byte trustLevelField;

        /// <remarks/>
        public string AppRelativePath
        {
            get
            {
                return this.appRelativePathField;
            }
            set
            {
                this.appRelativePathField = value;
            }
        }

        /// <remarks/>
        public string FullAssemblyName
        {
            get
            {
                return this.fullAssemblyNameField;
            }
            set
            {
                this.fullAssemblyNameField = value;
            }
        }

        /// <summary>
        /// Replaced by TrustLevel; ApplicationDescription maps it to full trust only where no
        /// level is set.
        /// </summary>
        [System.Obsolete("Use TrustLevel")]
        public bool FullTrustFlag
        {
            get
            {
                return this.fullTrustFlagField;
            }
            set
            {
                this.fullTrustFlagField = value;
            }
        }

        /// <remarks/>
        public byte TrustLevel
        {
            get
            {
                return this.trustLevelField;
            }
            set
            {
                this.trustLevelField = value;
            }
        }
    }
}
