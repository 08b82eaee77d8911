namespace Talrotro.SmartClient.Util.HitReporting
{
    using System;
    using System.Web.Services.Protocols;
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Web.Services.WebServiceBindingAttribute(Name="HitsServiceSoap", Namespace="http://talrotro.com/SmartClient/HitReporting/2008/07/16")]
    public class HitsService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback SaveHitsOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;

        protected override System.Net.WebRequest GetWebRequest(Uri uri) {
            System.Net.WebRequest r = base.GetWebRequest(uri);
            r.Headers.Add("X-Talrotro-Encoding", "true");

            var httpWebRequest = r as System.Net.HttpWebRequest;
            if (httpWebRequest != null)
                httpWebRequest.KeepAlive = false;

            return r;
        }

        public HitsService() {
            this.Url = "http://hits-server.example/SmartClient/Deployment/HitsService_v_2008_07_16.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true)
                            && (this.useDefaultCredentialsSetExplicitly == false))
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }

        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public event SaveHitsCompletedEventHandler SaveHitsCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/HitReporting/2008/07/16/SaveHits", RequestNamespace="http://talrotro.com/SmartClient/HitReporting/2008/07/16", ResponseNamespace="http://talrotro.com/SmartClient/HitReporting/2008/07/16", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveHits(HitLogEntry[] hits, ExceptionLogEntry[] exceptions, SmartClientEvent[] events) {
            this.Invoke("SaveHits", new object[] {
                        hits,
                        exceptions,
                        events});
        }

        public System.IAsyncResult BeginSaveHits(HitLogEntry[] hits, ExceptionLogEntry[] exceptions, SmartClientEvent[] events, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveHits", new object[] {
                        hits,
                        exceptions,
                        events}, callback, asyncState);
        }

        public void EndSaveHits(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        public void SaveHitsAsync(HitLogEntry[] hits, ExceptionLogEntry[] exceptions, SmartClientEvent[] events) {
            this.SaveHitsAsync(hits, exceptions, events, null);
        }

        public void SaveHitsAsync(HitLogEntry[] hits, ExceptionLogEntry[] exceptions, SmartClientEvent[] events, object userState) {
            if ((this.SaveHitsOperationCompleted == null)) {
                this.SaveHitsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveHitsOperationCompleted);
            }
            this.InvokeAsync("SaveHits", new object[] {
                        hits,
                        exceptions,
                        events}, this.SaveHitsOperationCompleted, userState);
        }

        private void OnSaveHitsOperationCompleted(object arg) {
            if ((this.SaveHitsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveHitsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://talrotro.com/SmartClient/HitReporting/2008/07/16")]
    public class HitLogEntry {
        private System.Guid hitIdField;
        
        private System.Guid appIdField;
        
        private string mnemonicField;
        
        private string versionNumberField;
        
        private string launchMethodField;
        
        private uint launchTimeField;
        
        private System.DateTime utcTimestampField;

        public System.Guid HitId {
            get {
                return this.hitIdField;
            }
            set {
                this.hitIdField = value;
            }
        }
        
        public System.Guid AppId {
            get {
                return this.appIdField;
            }
            set {
                this.appIdField = value;
            }
        }
        
        public string Mnemonic {
            get {
                return this.mnemonicField;
            }
            set {
                this.mnemonicField = value;
            }
        }
        
        public string VersionNumber {
            get {
                return this.versionNumberField;
            }
            set {
                this.versionNumberField = value;
            }
        }
        
        public string LaunchMethod {
            get {
                return this.launchMethodField;
            }
            set {
                this.launchMethodField = value;
            }
        }
        
        public uint LaunchTime {
            get {
                return this.launchTimeField;
            }
            set {
                this.launchTimeField = value;
            }
        }
        
        public System.DateTime UtcTimestamp {
            get {
                return this.utcTimestampField;
            }
            set {
                this.utcTimestampField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://talrotro.com/SmartClient/HitReporting/2008/07/16")]
    public class SmartClientEvent {
        private string appIDField;

        private string appVersionIDField;

        private uint eventTimeField;

        private System.DateTime timeStampField;

        private string eventField;

        private System.Guid pKeyField;
        
        public string AppID {
            get {
                return this.appIDField;
            }
            set {
                this.appIDField = value;
            }
        }
        
        public string AppVersionID {
            get {
                return this.appVersionIDField;
            }
            set {
                this.appVersionIDField = value;
            }
        }
        
        public uint EventTime {
            get {
                return this.eventTimeField;
            }
            set {
                this.eventTimeField = value;
            }
        }
        
        public System.DateTime TimeStamp {
            get {
                return this.timeStampField;
            }
            set {
                this.timeStampField = value;
            }
        }
        
        public string Event {
            get {
                return this.eventField;
            }
            set {
                this.eventField = value;
            }
        }
        
        public System.Guid PKey {
            get {
                return this.pKeyField;
            }
            set {
                this.pKeyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://talrotro.com/SmartClient/HitReporting/2008/07/16")]
    public class ExceptionLogEntry {
        private string appIDField;
        
        private string appVersionIDField;
        
        private string exceptionField;
        
        private System.DateTime timeStampField;
        
        private System.Guid pKeyField;

        public string AppID {
            get {
                return this.appIDField;
            }
            set {
                this.appIDField = value;
            }
        }
        
        public string AppVersionID {
            get {
                return this.appVersionIDField;
            }
            set {
                this.appVersionIDField = value;
            }
        }
        
        public string Exception {
            get {
                return this.exceptionField;
            }
            set {
                this.exceptionField = value;
            }
        }
        
        public System.DateTime TimeStamp {
            get {
                return this.timeStampField;
            }
            set {
                this.timeStampField = value;
            }
        }
        
        public System.Guid PKey {
            get {
                return this.pKeyField;
            }
            set {
                this.pKeyField = value;
            }
        }
    }
}
