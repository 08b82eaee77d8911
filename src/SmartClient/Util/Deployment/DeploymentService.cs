namespace Talrotro.SmartClient.Util.Deployment {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DeploymentServiceSoap", Namespace="http://talrotro.com/SmartClient/Deployment/2004/07/15")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JaltetraFileInfo))]
    public class DeploymentService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback TestConnectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback CloseSessionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetApplicationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetVersionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetVersions2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllVersionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllVersions2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetApplicationsAndVersionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetApplicationsAndVersions2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetApplicationsAndVersions3OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetApplicationsAndVersions4OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetApplicationsAndVersions5OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetApplicationsByTypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPreJITPolicyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPreJITPolicyExOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetVersionManifestOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetVersionManifest2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFullVersionInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFullVersionInfo2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllowedVersionNumbersOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllowedVersionNumbersWithMaskOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsVersionAllowedOperationCompleted;
        
        private System.Threading.SendOrPostCallback WriteGatewayResponseOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserEntitlementsOperationCompleted;
        
        private System.Threading.SendOrPostCallback AcknowledgeVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback AcknowledgeVersion2OperationCompleted;
        
        private System.Threading.SendOrPostCallback NotifyApplicationDeletionOperationCompleted;
        
        private System.Threading.SendOrPostCallback NotifyVersionDeletionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAppsVersionsTreeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetApplicationsVersionsTreeForShipmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAppAndVersionsByProgIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAppAndVersionsByAppIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAppAndVersionsForAssemblyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetClientLocalVersionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAppsVersionsAndRedirectPoliciesTreeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetBackgroundDownloadInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetVersionInfoWithRedirectPolicyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetVersionManifestWithRedirectPolicyOperationCompleted;
        
        private System.Threading.SendOrPostCallback AcknowledgeVersion3OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetBackgroundDownloadInfo2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetVersionInfoWithPoliciesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetVersionManifestWithPoliciesOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public DeploymentService() {
            this.Url = "http://localhost/SmartClient/Deployment/v_2004_07_15.asmx";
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
        
        public event TestConnectionCompletedEventHandler TestConnectionCompleted;
        
        public event CloseSessionCompletedEventHandler CloseSessionCompleted;
        
        public event GetApplicationsCompletedEventHandler GetApplicationsCompleted;
        
        public event GetVersionsCompletedEventHandler GetVersionsCompleted;
        
        public event GetVersions2CompletedEventHandler GetVersions2Completed;
        
        public event GetAllVersionsCompletedEventHandler GetAllVersionsCompleted;
        
        public event GetAllVersions2CompletedEventHandler GetAllVersions2Completed;
        
        public event GetApplicationsAndVersionsCompletedEventHandler GetApplicationsAndVersionsCompleted;
        
        public event GetApplicationsAndVersions2CompletedEventHandler GetApplicationsAndVersions2Completed;
        
        public event GetApplicationsAndVersions3CompletedEventHandler GetApplicationsAndVersions3Completed;
        
        public event GetApplicationsAndVersions4CompletedEventHandler GetApplicationsAndVersions4Completed;
        
        public event GetApplicationsAndVersions5CompletedEventHandler GetApplicationsAndVersions5Completed;
        
        public event GetApplicationsByTypeCompletedEventHandler GetApplicationsByTypeCompleted;
        
        public event GetPreJITPolicyCompletedEventHandler GetPreJITPolicyCompleted;
        
        public event GetPreJITPolicyExCompletedEventHandler GetPreJITPolicyExCompleted;
        
        public event GetLastVersionCompletedEventHandler GetLastVersionCompleted;
        
        public event GetVersionManifestCompletedEventHandler GetVersionManifestCompleted;
        
        public event GetVersionManifest2CompletedEventHandler GetVersionManifest2Completed;
        
        public event GetFullVersionInfoCompletedEventHandler GetFullVersionInfoCompleted;
        
        public event GetFullVersionInfo2CompletedEventHandler GetFullVersionInfo2Completed;
        
        public event GetAllowedVersionNumbersCompletedEventHandler GetAllowedVersionNumbersCompleted;
        
        public event GetAllowedVersionNumbersWithMaskCompletedEventHandler GetAllowedVersionNumbersWithMaskCompleted;
        
        public event IsVersionAllowedCompletedEventHandler IsVersionAllowedCompleted;
        
        public event WriteGatewayResponseCompletedEventHandler WriteGatewayResponseCompleted;
        
        public event GetUserEntitlementsCompletedEventHandler GetUserEntitlementsCompleted;
        
        public event AcknowledgeVersionCompletedEventHandler AcknowledgeVersionCompleted;
        
        public event AcknowledgeVersion2CompletedEventHandler AcknowledgeVersion2Completed;
        
        public event NotifyApplicationDeletionCompletedEventHandler NotifyApplicationDeletionCompleted;
        
        public event NotifyVersionDeletionCompletedEventHandler NotifyVersionDeletionCompleted;
        
        public event GetAppsVersionsTreeCompletedEventHandler GetAppsVersionsTreeCompleted;
        
        public event GetApplicationsVersionsTreeForShipmentCompletedEventHandler GetApplicationsVersionsTreeForShipmentCompleted;
        
        public event GetAppAndVersionsByProgIdCompletedEventHandler GetAppAndVersionsByProgIdCompleted;
        
        public event GetAppAndVersionsByAppIdCompletedEventHandler GetAppAndVersionsByAppIdCompleted;
        
        public event GetAppAndVersionsForAssemblyCompletedEventHandler GetAppAndVersionsForAssemblyCompleted;
        
        public event GetClientLocalVersionsCompletedEventHandler GetClientLocalVersionsCompleted;
        
        public event GetAppsVersionsAndRedirectPoliciesTreeCompletedEventHandler GetAppsVersionsAndRedirectPoliciesTreeCompleted;
        
        public event GetBackgroundDownloadInfoCompletedEventHandler GetBackgroundDownloadInfoCompleted;
        
        public event GetVersionInfoWithRedirectPolicyCompletedEventHandler GetVersionInfoWithRedirectPolicyCompleted;
        
        public event GetVersionManifestWithRedirectPolicyCompletedEventHandler GetVersionManifestWithRedirectPolicyCompleted;
        
        public event AcknowledgeVersion3CompletedEventHandler AcknowledgeVersion3Completed;
        
        public event GetBackgroundDownloadInfo2CompletedEventHandler GetBackgroundDownloadInfo2Completed;
        
        public event GetVersionInfoWithPoliciesCompletedEventHandler GetVersionInfoWithPoliciesCompleted;
        
        public event GetVersionManifestWithPoliciesCompletedEventHandler GetVersionManifestWithPoliciesCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/TestConnection", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TestConnection() {
            object[] results = this.Invoke("TestConnection", new object[0]);
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginTestConnection(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TestConnection", new object[0], callback, asyncState);
        }
        
        public string EndTestConnection(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void TestConnectionAsync() {
            this.TestConnectionAsync(null);
        }
        
        public void TestConnectionAsync(object userState) {
            if ((this.TestConnectionOperationCompleted == null)) {
                this.TestConnectionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTestConnectionOperationCompleted);
            }
            this.InvokeAsync("TestConnection", new object[0], this.TestConnectionOperationCompleted, userState);
        }
        
        private void OnTestConnectionOperationCompleted(object arg) {
            if ((this.TestConnectionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TestConnectionCompleted(this, new TestConnectionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/CloseSession", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CloseSession() {
            this.Invoke("CloseSession", new object[0]);
        }
        
        public System.IAsyncResult BeginCloseSession(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CloseSession", new object[0], callback, asyncState);
        }
        
        public void EndCloseSession(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void CloseSessionAsync() {
            this.CloseSessionAsync(null);
        }
        
        public void CloseSessionAsync(object userState) {
            if ((this.CloseSessionOperationCompleted == null)) {
                this.CloseSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCloseSessionOperationCompleted);
            }
            this.InvokeAsync("CloseSession", new object[0], this.CloseSessionOperationCompleted, userState);
        }
        
        private void OnCloseSessionOperationCompleted(object arg) {
            if ((this.CloseSessionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CloseSessionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetApplications", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JaltetraApplication[] GetApplications() {
            object[] results = this.Invoke("GetApplications", new object[0]);
            return ((JaltetraApplication[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetApplications(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetApplications", new object[0], callback, asyncState);
        }
        
        public JaltetraApplication[] EndGetApplications(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((JaltetraApplication[])(results[0]));
        }
        
        public void GetApplicationsAsync() {
            this.GetApplicationsAsync(null);
        }
        
        public void GetApplicationsAsync(object userState) {
            if ((this.GetApplicationsOperationCompleted == null)) {
                this.GetApplicationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetApplicationsOperationCompleted);
            }
            this.InvokeAsync("GetApplications", new object[0], this.GetApplicationsOperationCompleted, userState);
        }
        
        private void OnGetApplicationsOperationCompleted(object arg) {
            if ((this.GetApplicationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetApplicationsCompleted(this, new GetApplicationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetVersions", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JaltetraVersion[] GetVersions(string appString, FindApplication findType) {
            object[] results = this.Invoke("GetVersions", new object[] {
                        appString,
                        findType});
            return ((JaltetraVersion[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetVersions(string appString, FindApplication findType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVersions", new object[] {
                        appString,
                        findType}, callback, asyncState);
        }
        
        public JaltetraVersion[] EndGetVersions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((JaltetraVersion[])(results[0]));
        }
        
        public void GetVersionsAsync(string appString, FindApplication findType) {
            this.GetVersionsAsync(appString, findType, null);
        }
        
        public void GetVersionsAsync(string appString, FindApplication findType, object userState) {
            if ((this.GetVersionsOperationCompleted == null)) {
                this.GetVersionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersionsOperationCompleted);
            }
            this.InvokeAsync("GetVersions", new object[] {
                        appString,
                        findType}, this.GetVersionsOperationCompleted, userState);
        }
        
        private void OnGetVersionsOperationCompleted(object arg) {
            if ((this.GetVersionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetVersionsCompleted(this, new GetVersionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetVersions2", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JaltetraVersion[] GetVersions2(string smartClientVersion, string dotNetRuntimeVersion, string appString, FindApplication findType) {
            object[] results = this.Invoke("GetVersions2", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion,
                        appString,
                        findType});
            return ((JaltetraVersion[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetVersions2(string smartClientVersion, string dotNetRuntimeVersion, string appString, FindApplication findType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVersions2", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion,
                        appString,
                        findType}, callback, asyncState);
        }
        
        public JaltetraVersion[] EndGetVersions2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((JaltetraVersion[])(results[0]));
        }
        
        public void GetVersions2Async(string smartClientVersion, string dotNetRuntimeVersion, string appString, FindApplication findType) {
            this.GetVersions2Async(smartClientVersion, dotNetRuntimeVersion, appString, findType, null);
        }
        
        public void GetVersions2Async(string smartClientVersion, string dotNetRuntimeVersion, string appString, FindApplication findType, object userState) {
            if ((this.GetVersions2OperationCompleted == null)) {
                this.GetVersions2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersions2OperationCompleted);
            }
            this.InvokeAsync("GetVersions2", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion,
                        appString,
                        findType}, this.GetVersions2OperationCompleted, userState);
        }
        
        private void OnGetVersions2OperationCompleted(object arg) {
            if ((this.GetVersions2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetVersions2Completed(this, new GetVersions2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetAllVersions", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JaltetraVersion[] GetAllVersions() {
            object[] results = this.Invoke("GetAllVersions", new object[0]);
            return ((JaltetraVersion[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllVersions(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllVersions", new object[0], callback, asyncState);
        }
        
        public JaltetraVersion[] EndGetAllVersions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((JaltetraVersion[])(results[0]));
        }
        
        public void GetAllVersionsAsync() {
            this.GetAllVersionsAsync(null);
        }
        
        public void GetAllVersionsAsync(object userState) {
            if ((this.GetAllVersionsOperationCompleted == null)) {
                this.GetAllVersionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllVersionsOperationCompleted);
            }
            this.InvokeAsync("GetAllVersions", new object[0], this.GetAllVersionsOperationCompleted, userState);
        }
        
        private void OnGetAllVersionsOperationCompleted(object arg) {
            if ((this.GetAllVersionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllVersionsCompleted(this, new GetAllVersionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetAllVersions2", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JaltetraVersion[] GetAllVersions2(string smartClientVersion, string dotNetRuntimeVersion) {
            object[] results = this.Invoke("GetAllVersions2", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion});
            return ((JaltetraVersion[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllVersions2(string smartClientVersion, string dotNetRuntimeVersion, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllVersions2", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion}, callback, asyncState);
        }
        
        public JaltetraVersion[] EndGetAllVersions2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((JaltetraVersion[])(results[0]));
        }
        
        public void GetAllVersions2Async(string smartClientVersion, string dotNetRuntimeVersion) {
            this.GetAllVersions2Async(smartClientVersion, dotNetRuntimeVersion, null);
        }
        
        public void GetAllVersions2Async(string smartClientVersion, string dotNetRuntimeVersion, object userState) {
            if ((this.GetAllVersions2OperationCompleted == null)) {
                this.GetAllVersions2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllVersions2OperationCompleted);
            }
            this.InvokeAsync("GetAllVersions2", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion}, this.GetAllVersions2OperationCompleted, userState);
        }
        
        private void OnGetAllVersions2OperationCompleted(object arg) {
            if ((this.GetAllVersions2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllVersions2Completed(this, new GetAllVersions2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetApplicationsAndVersions" +
            "", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("Applications")]
        public JaltetraApplication[] GetApplicationsAndVersions(out JaltetraVersion[] Versions) {
            object[] results = this.Invoke("GetApplicationsAndVersions", new object[0]);
            Versions = ((JaltetraVersion[])(results[1]));
            return ((JaltetraApplication[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetApplicationsAndVersions(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetApplicationsAndVersions", new object[0], callback, asyncState);
        }
        
        public JaltetraApplication[] EndGetApplicationsAndVersions(System.IAsyncResult asyncResult, out JaltetraVersion[] Versions) {
            object[] results = this.EndInvoke(asyncResult);
            Versions = ((JaltetraVersion[])(results[1]));
            return ((JaltetraApplication[])(results[0]));
        }
        
        public void GetApplicationsAndVersionsAsync() {
            this.GetApplicationsAndVersionsAsync(null);
        }
        
        public void GetApplicationsAndVersionsAsync(object userState) {
            if ((this.GetApplicationsAndVersionsOperationCompleted == null)) {
                this.GetApplicationsAndVersionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetApplicationsAndVersionsOperationCompleted);
            }
            this.InvokeAsync("GetApplicationsAndVersions", new object[0], this.GetApplicationsAndVersionsOperationCompleted, userState);
        }
        
        private void OnGetApplicationsAndVersionsOperationCompleted(object arg) {
            if ((this.GetApplicationsAndVersionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetApplicationsAndVersionsCompleted(this, new GetApplicationsAndVersionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetApplicationsAndVersions" +
            "2", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("Applications")]
        public JaltetraApplication[] GetApplicationsAndVersions2(string smartClientVersion, string dotNetRuntimeVersion, out JaltetraVersion[] Versions) {
            object[] results = this.Invoke("GetApplicationsAndVersions2", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion});
            Versions = ((JaltetraVersion[])(results[1]));
            return ((JaltetraApplication[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetApplicationsAndVersions2(string smartClientVersion, string dotNetRuntimeVersion, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetApplicationsAndVersions2", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion}, callback, asyncState);
        }
        
        public JaltetraApplication[] EndGetApplicationsAndVersions2(System.IAsyncResult asyncResult, out JaltetraVersion[] Versions) {
            object[] results = this.EndInvoke(asyncResult);
            Versions = ((JaltetraVersion[])(results[1]));
            return ((JaltetraApplication[])(results[0]));
        }
        
        public void GetApplicationsAndVersions2Async(string smartClientVersion, string dotNetRuntimeVersion) {
            this.GetApplicationsAndVersions2Async(smartClientVersion, dotNetRuntimeVersion, null);
        }
        
        public void GetApplicationsAndVersions2Async(string smartClientVersion, string dotNetRuntimeVersion, object userState) {
            if ((this.GetApplicationsAndVersions2OperationCompleted == null)) {
                this.GetApplicationsAndVersions2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetApplicationsAndVersions2OperationCompleted);
            }
            this.InvokeAsync("GetApplicationsAndVersions2", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion}, this.GetApplicationsAndVersions2OperationCompleted, userState);
        }
        
        private void OnGetApplicationsAndVersions2OperationCompleted(object arg) {
            if ((this.GetApplicationsAndVersions2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetApplicationsAndVersions2Completed(this, new GetApplicationsAndVersions2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetApplicationsAndVersions" +
            "3", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("Applications")]
        public JaltetraApplication[] GetApplicationsAndVersions3(string smartClientVersion, string dotNetRuntimeVersion, out JaltetraVersion[] Versions, out SCSystemSettings Settings) {
            object[] results = this.Invoke("GetApplicationsAndVersions3", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion});
            Versions = ((JaltetraVersion[])(results[1]));
            Settings = ((SCSystemSettings)(results[2]));
            return ((JaltetraApplication[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetApplicationsAndVersions3(string smartClientVersion, string dotNetRuntimeVersion, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetApplicationsAndVersions3", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion}, callback, asyncState);
        }
        
        public JaltetraApplication[] EndGetApplicationsAndVersions3(System.IAsyncResult asyncResult, out JaltetraVersion[] Versions, out SCSystemSettings Settings) {
            object[] results = this.EndInvoke(asyncResult);
            Versions = ((JaltetraVersion[])(results[1]));
            Settings = ((SCSystemSettings)(results[2]));
            return ((JaltetraApplication[])(results[0]));
        }
        
        public void GetApplicationsAndVersions3Async(string smartClientVersion, string dotNetRuntimeVersion) {
            this.GetApplicationsAndVersions3Async(smartClientVersion, dotNetRuntimeVersion, null);
        }
        
        public void GetApplicationsAndVersions3Async(string smartClientVersion, string dotNetRuntimeVersion, object userState) {
            if ((this.GetApplicationsAndVersions3OperationCompleted == null)) {
                this.GetApplicationsAndVersions3OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetApplicationsAndVersions3OperationCompleted);
            }
            this.InvokeAsync("GetApplicationsAndVersions3", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion}, this.GetApplicationsAndVersions3OperationCompleted, userState);
        }
        
        private void OnGetApplicationsAndVersions3OperationCompleted(object arg) {
            if ((this.GetApplicationsAndVersions3Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetApplicationsAndVersions3Completed(this, new GetApplicationsAndVersions3CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetApplicationsAndVersions" +
            "4", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("Applications")]
        public JaltetraApplication[] GetApplicationsAndVersions4(string smartClientVersion, string dotNetRuntimeVersion, JaltetraClientInfo jaltetraClientInfo, out JaltetraVersion[] Versions, out SCSystemSettings Settings, out JaltetraClientResponse jaltetraClientResponse) {
            object[] results = this.Invoke("GetApplicationsAndVersions4", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion,
                        jaltetraClientInfo});
            Versions = ((JaltetraVersion[])(results[1]));
            Settings = ((SCSystemSettings)(results[2]));
            jaltetraClientResponse = ((JaltetraClientResponse)(results[3]));
            return ((JaltetraApplication[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetApplicationsAndVersions4(string smartClientVersion, string dotNetRuntimeVersion, JaltetraClientInfo jaltetraClientInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetApplicationsAndVersions4", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion,
                        jaltetraClientInfo}, callback, asyncState);
        }
        
        public JaltetraApplication[] EndGetApplicationsAndVersions4(System.IAsyncResult asyncResult, out JaltetraVersion[] Versions, out SCSystemSettings Settings, out JaltetraClientResponse jaltetraClientResponse) {
            object[] results = this.EndInvoke(asyncResult);
            Versions = ((JaltetraVersion[])(results[1]));
            Settings = ((SCSystemSettings)(results[2]));
            jaltetraClientResponse = ((JaltetraClientResponse)(results[3]));
            return ((JaltetraApplication[])(results[0]));
        }
        
        public void GetApplicationsAndVersions4Async(string smartClientVersion, string dotNetRuntimeVersion, JaltetraClientInfo jaltetraClientInfo) {
            this.GetApplicationsAndVersions4Async(smartClientVersion, dotNetRuntimeVersion, jaltetraClientInfo, null);
        }
        
        public void GetApplicationsAndVersions4Async(string smartClientVersion, string dotNetRuntimeVersion, JaltetraClientInfo jaltetraClientInfo, object userState) {
            if ((this.GetApplicationsAndVersions4OperationCompleted == null)) {
                this.GetApplicationsAndVersions4OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetApplicationsAndVersions4OperationCompleted);
            }
            this.InvokeAsync("GetApplicationsAndVersions4", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion,
                        jaltetraClientInfo}, this.GetApplicationsAndVersions4OperationCompleted, userState);
        }
        
        private void OnGetApplicationsAndVersions4OperationCompleted(object arg) {
            if ((this.GetApplicationsAndVersions4Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetApplicationsAndVersions4Completed(this, new GetApplicationsAndVersions4CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetApplicationsAndVersions" +
            "5", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("Applications")]
        public JaltetraApplication[] GetApplicationsAndVersions5(JaltetraClientInfo jaltetraClientInfo, out JaltetraVersion[] Versions, out SCSystemSettings Settings, out JaltetraClientResponse jaltetraClientResponse) {
            object[] results = this.Invoke("GetApplicationsAndVersions5", new object[] {
                        jaltetraClientInfo});
            Versions = ((JaltetraVersion[])(results[1]));
            Settings = ((SCSystemSettings)(results[2]));
            jaltetraClientResponse = ((JaltetraClientResponse)(results[3]));
            return ((JaltetraApplication[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetApplicationsAndVersions5(JaltetraClientInfo jaltetraClientInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetApplicationsAndVersions5", new object[] {
                        jaltetraClientInfo}, callback, asyncState);
        }
        
        public JaltetraApplication[] EndGetApplicationsAndVersions5(System.IAsyncResult asyncResult, out JaltetraVersion[] Versions, out SCSystemSettings Settings, out JaltetraClientResponse jaltetraClientResponse) {
            object[] results = this.EndInvoke(asyncResult);
            Versions = ((JaltetraVersion[])(results[1]));
            Settings = ((SCSystemSettings)(results[2]));
            jaltetraClientResponse = ((JaltetraClientResponse)(results[3]));
            return ((JaltetraApplication[])(results[0]));
        }
        
        public void GetApplicationsAndVersions5Async(JaltetraClientInfo jaltetraClientInfo) {
            this.GetApplicationsAndVersions5Async(jaltetraClientInfo, null);
        }
        
        public void GetApplicationsAndVersions5Async(JaltetraClientInfo jaltetraClientInfo, object userState) {
            if ((this.GetApplicationsAndVersions5OperationCompleted == null)) {
                this.GetApplicationsAndVersions5OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetApplicationsAndVersions5OperationCompleted);
            }
            this.InvokeAsync("GetApplicationsAndVersions5", new object[] {
                        jaltetraClientInfo}, this.GetApplicationsAndVersions5OperationCompleted, userState);
        }
        
        private void OnGetApplicationsAndVersions5OperationCompleted(object arg) {
            if ((this.GetApplicationsAndVersions5Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetApplicationsAndVersions5Completed(this, new GetApplicationsAndVersions5CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetApplicationsByType", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("Applications")]
        public JaltetraApplication[] GetApplicationsByType(ApplicationType appType) {
            object[] results = this.Invoke("GetApplicationsByType", new object[] {
                        appType});
            return ((JaltetraApplication[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetApplicationsByType(ApplicationType appType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetApplicationsByType", new object[] {
                        appType}, callback, asyncState);
        }
        
        public JaltetraApplication[] EndGetApplicationsByType(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((JaltetraApplication[])(results[0]));
        }
        
        public void GetApplicationsByTypeAsync(ApplicationType appType) {
            this.GetApplicationsByTypeAsync(appType, null);
        }
        
        public void GetApplicationsByTypeAsync(ApplicationType appType, object userState) {
            if ((this.GetApplicationsByTypeOperationCompleted == null)) {
                this.GetApplicationsByTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetApplicationsByTypeOperationCompleted);
            }
            this.InvokeAsync("GetApplicationsByType", new object[] {
                        appType}, this.GetApplicationsByTypeOperationCompleted, userState);
        }
        
        private void OnGetApplicationsByTypeOperationCompleted(object arg) {
            if ((this.GetApplicationsByTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetApplicationsByTypeCompleted(this, new GetApplicationsByTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetPreJITPolicy", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PreJITResponseParameters GetPreJITPolicy(PreJITRequestParameters preJITinParams) {
            object[] results = this.Invoke("GetPreJITPolicy", new object[] {
                        preJITinParams});
            return ((PreJITResponseParameters)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPreJITPolicy(PreJITRequestParameters preJITinParams, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPreJITPolicy", new object[] {
                        preJITinParams}, callback, asyncState);
        }
        
        public PreJITResponseParameters EndGetPreJITPolicy(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((PreJITResponseParameters)(results[0]));
        }
        
        public void GetPreJITPolicyAsync(PreJITRequestParameters preJITinParams) {
            this.GetPreJITPolicyAsync(preJITinParams, null);
        }
        
        public void GetPreJITPolicyAsync(PreJITRequestParameters preJITinParams, object userState) {
            if ((this.GetPreJITPolicyOperationCompleted == null)) {
                this.GetPreJITPolicyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPreJITPolicyOperationCompleted);
            }
            this.InvokeAsync("GetPreJITPolicy", new object[] {
                        preJITinParams}, this.GetPreJITPolicyOperationCompleted, userState);
        }
        
        private void OnGetPreJITPolicyOperationCompleted(object arg) {
            if ((this.GetPreJITPolicyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPreJITPolicyCompleted(this, new GetPreJITPolicyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetPreJITPolicyEx", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PreJITResponseParametersEx GetPreJITPolicyEx(PreJITRequestParameters preJITinParams) {
            object[] results = this.Invoke("GetPreJITPolicyEx", new object[] {
                        preJITinParams});
            return ((PreJITResponseParametersEx)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPreJITPolicyEx(PreJITRequestParameters preJITinParams, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPreJITPolicyEx", new object[] {
                        preJITinParams}, callback, asyncState);
        }
        
        public PreJITResponseParametersEx EndGetPreJITPolicyEx(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((PreJITResponseParametersEx)(results[0]));
        }
        
        public void GetPreJITPolicyExAsync(PreJITRequestParameters preJITinParams) {
            this.GetPreJITPolicyExAsync(preJITinParams, null);
        }
        
        public void GetPreJITPolicyExAsync(PreJITRequestParameters preJITinParams, object userState) {
            if ((this.GetPreJITPolicyExOperationCompleted == null)) {
                this.GetPreJITPolicyExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPreJITPolicyExOperationCompleted);
            }
            this.InvokeAsync("GetPreJITPolicyEx", new object[] {
                        preJITinParams}, this.GetPreJITPolicyExOperationCompleted, userState);
        }
        
        private void OnGetPreJITPolicyExOperationCompleted(object arg) {
            if ((this.GetPreJITPolicyExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPreJITPolicyExCompleted(this, new GetPreJITPolicyExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetLastVersion", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JaltetraVersion GetLastVersion(string appString, FindApplication findType) {
            object[] results = this.Invoke("GetLastVersion", new object[] {
                        appString,
                        findType});
            return ((JaltetraVersion)(results[0]));
        }
        
        public System.IAsyncResult BeginGetLastVersion(string appString, FindApplication findType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLastVersion", new object[] {
                        appString,
                        findType}, callback, asyncState);
        }
        
        public JaltetraVersion EndGetLastVersion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((JaltetraVersion)(results[0]));
        }
        
        public void GetLastVersionAsync(string appString, FindApplication findType) {
            this.GetLastVersionAsync(appString, findType, null);
        }
        
        public void GetLastVersionAsync(string appString, FindApplication findType, object userState) {
            if ((this.GetLastVersionOperationCompleted == null)) {
                this.GetLastVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastVersionOperationCompleted);
            }
            this.InvokeAsync("GetLastVersion", new object[] {
                        appString,
                        findType}, this.GetLastVersionOperationCompleted, userState);
        }
        
        private void OnGetLastVersionOperationCompleted(object arg) {
            if ((this.GetLastVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLastVersionCompleted(this, new GetLastVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetVersionManifest", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VersionManifest GetVersionManifest(string versionId) {
            object[] results = this.Invoke("GetVersionManifest", new object[] {
                        versionId});
            return ((VersionManifest)(results[0]));
        }
        
        public System.IAsyncResult BeginGetVersionManifest(string versionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVersionManifest", new object[] {
                        versionId}, callback, asyncState);
        }
        
        public VersionManifest EndGetVersionManifest(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((VersionManifest)(results[0]));
        }
        
        public void GetVersionManifestAsync(string versionId) {
            this.GetVersionManifestAsync(versionId, null);
        }
        
        public void GetVersionManifestAsync(string versionId, object userState) {
            if ((this.GetVersionManifestOperationCompleted == null)) {
                this.GetVersionManifestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersionManifestOperationCompleted);
            }
            this.InvokeAsync("GetVersionManifest", new object[] {
                        versionId}, this.GetVersionManifestOperationCompleted, userState);
        }
        
        private void OnGetVersionManifestOperationCompleted(object arg) {
            if ((this.GetVersionManifestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetVersionManifestCompleted(this, new GetVersionManifestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetVersionManifest2", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VersionManifest GetVersionManifest2(string smartClientVersion, string dotNetRuntimeVersion, string versionId) {
            object[] results = this.Invoke("GetVersionManifest2", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion,
                        versionId});
            return ((VersionManifest)(results[0]));
        }
        
        public System.IAsyncResult BeginGetVersionManifest2(string smartClientVersion, string dotNetRuntimeVersion, string versionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVersionManifest2", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion,
                        versionId}, callback, asyncState);
        }
        
        public VersionManifest EndGetVersionManifest2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((VersionManifest)(results[0]));
        }
        
        public void GetVersionManifest2Async(string smartClientVersion, string dotNetRuntimeVersion, string versionId) {
            this.GetVersionManifest2Async(smartClientVersion, dotNetRuntimeVersion, versionId, null);
        }
        
        public void GetVersionManifest2Async(string smartClientVersion, string dotNetRuntimeVersion, string versionId, object userState) {
            if ((this.GetVersionManifest2OperationCompleted == null)) {
                this.GetVersionManifest2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersionManifest2OperationCompleted);
            }
            this.InvokeAsync("GetVersionManifest2", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion,
                        versionId}, this.GetVersionManifest2OperationCompleted, userState);
        }
        
        private void OnGetVersionManifest2OperationCompleted(object arg) {
            if ((this.GetVersionManifest2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetVersionManifest2Completed(this, new GetVersionManifest2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetFullVersionInfo", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FullVersionInfo GetFullVersionInfo(string smartClientVersion, string dotNetRuntimeVersion, string progId) {
            object[] results = this.Invoke("GetFullVersionInfo", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion,
                        progId});
            return ((FullVersionInfo)(results[0]));
        }
        
        public System.IAsyncResult BeginGetFullVersionInfo(string smartClientVersion, string dotNetRuntimeVersion, string progId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFullVersionInfo", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion,
                        progId}, callback, asyncState);
        }
        
        public FullVersionInfo EndGetFullVersionInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FullVersionInfo)(results[0]));
        }
        
        public void GetFullVersionInfoAsync(string smartClientVersion, string dotNetRuntimeVersion, string progId) {
            this.GetFullVersionInfoAsync(smartClientVersion, dotNetRuntimeVersion, progId, null);
        }
        
        public void GetFullVersionInfoAsync(string smartClientVersion, string dotNetRuntimeVersion, string progId, object userState) {
            if ((this.GetFullVersionInfoOperationCompleted == null)) {
                this.GetFullVersionInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFullVersionInfoOperationCompleted);
            }
            this.InvokeAsync("GetFullVersionInfo", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion,
                        progId}, this.GetFullVersionInfoOperationCompleted, userState);
        }
        
        private void OnGetFullVersionInfoOperationCompleted(object arg) {
            if ((this.GetFullVersionInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFullVersionInfoCompleted(this, new GetFullVersionInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetFullVersionInfo2", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FullVersionInfo GetFullVersionInfo2(string progId, string version) {
            object[] results = this.Invoke("GetFullVersionInfo2", new object[] {
                        progId,
                        version});
            return ((FullVersionInfo)(results[0]));
        }
        
        public System.IAsyncResult BeginGetFullVersionInfo2(string progId, string version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFullVersionInfo2", new object[] {
                        progId,
                        version}, callback, asyncState);
        }
        
        public FullVersionInfo EndGetFullVersionInfo2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FullVersionInfo)(results[0]));
        }
        
        public void GetFullVersionInfo2Async(string progId, string version) {
            this.GetFullVersionInfo2Async(progId, version, null);
        }
        
        public void GetFullVersionInfo2Async(string progId, string version, object userState) {
            if ((this.GetFullVersionInfo2OperationCompleted == null)) {
                this.GetFullVersionInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFullVersionInfo2OperationCompleted);
            }
            this.InvokeAsync("GetFullVersionInfo2", new object[] {
                        progId,
                        version}, this.GetFullVersionInfo2OperationCompleted, userState);
        }
        
        private void OnGetFullVersionInfo2OperationCompleted(object arg) {
            if ((this.GetFullVersionInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFullVersionInfo2Completed(this, new GetFullVersionInfo2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetAllowedVersionNumbers", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAllowedVersionNumbers(string progId) {
            object[] results = this.Invoke("GetAllowedVersionNumbers", new object[] {
                        progId});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllowedVersionNumbers(string progId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllowedVersionNumbers", new object[] {
                        progId}, callback, asyncState);
        }
        
        public string EndGetAllowedVersionNumbers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetAllowedVersionNumbersAsync(string progId) {
            this.GetAllowedVersionNumbersAsync(progId, null);
        }
        
        public void GetAllowedVersionNumbersAsync(string progId, object userState) {
            if ((this.GetAllowedVersionNumbersOperationCompleted == null)) {
                this.GetAllowedVersionNumbersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllowedVersionNumbersOperationCompleted);
            }
            this.InvokeAsync("GetAllowedVersionNumbers", new object[] {
                        progId}, this.GetAllowedVersionNumbersOperationCompleted, userState);
        }
        
        private void OnGetAllowedVersionNumbersOperationCompleted(object arg) {
            if ((this.GetAllowedVersionNumbersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllowedVersionNumbersCompleted(this, new GetAllowedVersionNumbersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetAllowedVersionNumbersW" +
            "ithMask", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAllowedVersionNumbersWithMask(string progId, string mask) {
            object[] results = this.Invoke("GetAllowedVersionNumbersWithMask", new object[] {
                        progId,
                        mask});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAllowedVersionNumbersWithMask(string progId, string mask, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllowedVersionNumbersWithMask", new object[] {
                        progId,
                        mask}, callback, asyncState);
        }
        
        public string EndGetAllowedVersionNumbersWithMask(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetAllowedVersionNumbersWithMaskAsync(string progId, string mask) {
            this.GetAllowedVersionNumbersWithMaskAsync(progId, mask, null);
        }
        
        public void GetAllowedVersionNumbersWithMaskAsync(string progId, string mask, object userState) {
            if ((this.GetAllowedVersionNumbersWithMaskOperationCompleted == null)) {
                this.GetAllowedVersionNumbersWithMaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllowedVersionNumbersWithMaskOperationCompleted);
            }
            this.InvokeAsync("GetAllowedVersionNumbersWithMask", new object[] {
                        progId,
                        mask}, this.GetAllowedVersionNumbersWithMaskOperationCompleted, userState);
        }
        
        private void OnGetAllowedVersionNumbersWithMaskOperationCompleted(object arg) {
            if ((this.GetAllowedVersionNumbersWithMaskCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllowedVersionNumbersWithMaskCompleted(this, new GetAllowedVersionNumbersWithMaskCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/IsVersionAllowed", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsVersionAllowed(string progId, string version) {
            object[] results = this.Invoke("IsVersionAllowed", new object[] {
                        progId,
                        version});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsVersionAllowed(string progId, string version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsVersionAllowed", new object[] {
                        progId,
                        version}, callback, asyncState);
        }
        
        public bool EndIsVersionAllowed(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void IsVersionAllowedAsync(string progId, string version) {
            this.IsVersionAllowedAsync(progId, version, null);
        }
        
        public void IsVersionAllowedAsync(string progId, string version, object userState) {
            if ((this.IsVersionAllowedOperationCompleted == null)) {
                this.IsVersionAllowedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsVersionAllowedOperationCompleted);
            }
            this.InvokeAsync("IsVersionAllowed", new object[] {
                        progId,
                        version}, this.IsVersionAllowedOperationCompleted, userState);
        }
        
        private void OnIsVersionAllowedOperationCompleted(object arg) {
            if ((this.IsVersionAllowedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsVersionAllowedCompleted(this, new IsVersionAllowedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/WriteGatewayResponse", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void WriteGatewayResponse(string key, string data) {
            this.Invoke("WriteGatewayResponse", new object[] {
                        key,
                        data});
        }
        
        public System.IAsyncResult BeginWriteGatewayResponse(string key, string data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("WriteGatewayResponse", new object[] {
                        key,
                        data}, callback, asyncState);
        }
        
        public void EndWriteGatewayResponse(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void WriteGatewayResponseAsync(string key, string data) {
            this.WriteGatewayResponseAsync(key, data, null);
        }
        
        public void WriteGatewayResponseAsync(string key, string data, object userState) {
            if ((this.WriteGatewayResponseOperationCompleted == null)) {
                this.WriteGatewayResponseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnWriteGatewayResponseOperationCompleted);
            }
            this.InvokeAsync("WriteGatewayResponse", new object[] {
                        key,
                        data}, this.WriteGatewayResponseOperationCompleted, userState);
        }
        
        private void OnWriteGatewayResponseOperationCompleted(object arg) {
            if ((this.WriteGatewayResponseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.WriteGatewayResponseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetUserEntitlements", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WebUserEntitlements GetUserEntitlements(string smartClientVersion, string dotNetRuntimeVersion) {
            object[] results = this.Invoke("GetUserEntitlements", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion});
            return ((WebUserEntitlements)(results[0]));
        }
        
        public System.IAsyncResult BeginGetUserEntitlements(string smartClientVersion, string dotNetRuntimeVersion, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUserEntitlements", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion}, callback, asyncState);
        }
        
        public WebUserEntitlements EndGetUserEntitlements(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WebUserEntitlements)(results[0]));
        }
        
        public void GetUserEntitlementsAsync(string smartClientVersion, string dotNetRuntimeVersion) {
            this.GetUserEntitlementsAsync(smartClientVersion, dotNetRuntimeVersion, null);
        }
        
        public void GetUserEntitlementsAsync(string smartClientVersion, string dotNetRuntimeVersion, object userState) {
            if ((this.GetUserEntitlementsOperationCompleted == null)) {
                this.GetUserEntitlementsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserEntitlementsOperationCompleted);
            }
            this.InvokeAsync("GetUserEntitlements", new object[] {
                        smartClientVersion,
                        dotNetRuntimeVersion}, this.GetUserEntitlementsOperationCompleted, userState);
        }
        
        private void OnGetUserEntitlementsOperationCompleted(object arg) {
            if ((this.GetUserEntitlementsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserEntitlementsCompleted(this, new GetUserEntitlementsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/AcknowledgeVersion", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AcknowledgeVersion(string versionId) {
            this.Invoke("AcknowledgeVersion", new object[] {
                        versionId});
        }
        
        public System.IAsyncResult BeginAcknowledgeVersion(string versionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AcknowledgeVersion", new object[] {
                        versionId}, callback, asyncState);
        }
        
        public void EndAcknowledgeVersion(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void AcknowledgeVersionAsync(string versionId) {
            this.AcknowledgeVersionAsync(versionId, null);
        }
        
        public void AcknowledgeVersionAsync(string versionId, object userState) {
            if ((this.AcknowledgeVersionOperationCompleted == null)) {
                this.AcknowledgeVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAcknowledgeVersionOperationCompleted);
            }
            this.InvokeAsync("AcknowledgeVersion", new object[] {
                        versionId}, this.AcknowledgeVersionOperationCompleted, userState);
        }
        
        private void OnAcknowledgeVersionOperationCompleted(object arg) {
            if ((this.AcknowledgeVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AcknowledgeVersionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/AcknowledgeVersion2", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AcknowledgeVersion2(string versionId, string priorityToken) {
            this.Invoke("AcknowledgeVersion2", new object[] {
                        versionId,
                        priorityToken});
        }
        
        public System.IAsyncResult BeginAcknowledgeVersion2(string versionId, string priorityToken, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AcknowledgeVersion2", new object[] {
                        versionId,
                        priorityToken}, callback, asyncState);
        }
        
        public void EndAcknowledgeVersion2(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void AcknowledgeVersion2Async(string versionId, string priorityToken) {
            this.AcknowledgeVersion2Async(versionId, priorityToken, null);
        }
        
        public void AcknowledgeVersion2Async(string versionId, string priorityToken, object userState) {
            if ((this.AcknowledgeVersion2OperationCompleted == null)) {
                this.AcknowledgeVersion2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnAcknowledgeVersion2OperationCompleted);
            }
            this.InvokeAsync("AcknowledgeVersion2", new object[] {
                        versionId,
                        priorityToken}, this.AcknowledgeVersion2OperationCompleted, userState);
        }
        
        private void OnAcknowledgeVersion2OperationCompleted(object arg) {
            if ((this.AcknowledgeVersion2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AcknowledgeVersion2Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/NotifyApplicationDeletion", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void NotifyApplicationDeletion(string applicationId) {
            this.Invoke("NotifyApplicationDeletion", new object[] {
                        applicationId});
        }
        
        public System.IAsyncResult BeginNotifyApplicationDeletion(string applicationId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("NotifyApplicationDeletion", new object[] {
                        applicationId}, callback, asyncState);
        }
        
        public void EndNotifyApplicationDeletion(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void NotifyApplicationDeletionAsync(string applicationId) {
            this.NotifyApplicationDeletionAsync(applicationId, null);
        }
        
        public void NotifyApplicationDeletionAsync(string applicationId, object userState) {
            if ((this.NotifyApplicationDeletionOperationCompleted == null)) {
                this.NotifyApplicationDeletionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNotifyApplicationDeletionOperationCompleted);
            }
            this.InvokeAsync("NotifyApplicationDeletion", new object[] {
                        applicationId}, this.NotifyApplicationDeletionOperationCompleted, userState);
        }
        
        private void OnNotifyApplicationDeletionOperationCompleted(object arg) {
            if ((this.NotifyApplicationDeletionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.NotifyApplicationDeletionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/NotifyVersionDeletion", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void NotifyVersionDeletion(string versionId) {
            this.Invoke("NotifyVersionDeletion", new object[] {
                        versionId});
        }
        
        public System.IAsyncResult BeginNotifyVersionDeletion(string versionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("NotifyVersionDeletion", new object[] {
                        versionId}, callback, asyncState);
        }
        
        public void EndNotifyVersionDeletion(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void NotifyVersionDeletionAsync(string versionId) {
            this.NotifyVersionDeletionAsync(versionId, null);
        }
        
        public void NotifyVersionDeletionAsync(string versionId, object userState) {
            if ((this.NotifyVersionDeletionOperationCompleted == null)) {
                this.NotifyVersionDeletionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNotifyVersionDeletionOperationCompleted);
            }
            this.InvokeAsync("NotifyVersionDeletion", new object[] {
                        versionId}, this.NotifyVersionDeletionOperationCompleted, userState);
        }
        
        private void OnNotifyVersionDeletionOperationCompleted(object arg) {
            if ((this.NotifyVersionDeletionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.NotifyVersionDeletionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetAppsVersionsTree", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JaltetraApplicationAndVersions[] GetAppsVersionsTree() {
            object[] results = this.Invoke("GetAppsVersionsTree", new object[0]);
            return ((JaltetraApplicationAndVersions[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetAppsVersionsTree(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAppsVersionsTree", new object[0], callback, asyncState);
        }
        
        public JaltetraApplicationAndVersions[] EndGetAppsVersionsTree(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((JaltetraApplicationAndVersions[])(results[0]));
        }
        
        public void GetAppsVersionsTreeAsync() {
            this.GetAppsVersionsTreeAsync(null);
        }
        
        public void GetAppsVersionsTreeAsync(object userState) {
            if ((this.GetAppsVersionsTreeOperationCompleted == null)) {
                this.GetAppsVersionsTreeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAppsVersionsTreeOperationCompleted);
            }
            this.InvokeAsync("GetAppsVersionsTree", new object[0], this.GetAppsVersionsTreeOperationCompleted, userState);
        }
        
        private void OnGetAppsVersionsTreeOperationCompleted(object arg) {
            if ((this.GetAppsVersionsTreeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAppsVersionsTreeCompleted(this, new GetAppsVersionsTreeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetApplicationsVersionsTre" +
            "eForShipment", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JaltetraApplicationAndVersions[] GetApplicationsVersionsTreeForShipment() {
            object[] results = this.Invoke("GetApplicationsVersionsTreeForShipment", new object[0]);
            return ((JaltetraApplicationAndVersions[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetApplicationsVersionsTreeForShipment(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetApplicationsVersionsTreeForShipment", new object[0], callback, asyncState);
        }
        
        public JaltetraApplicationAndVersions[] EndGetApplicationsVersionsTreeForShipment(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((JaltetraApplicationAndVersions[])(results[0]));
        }
        
        public void GetApplicationsVersionsTreeForShipmentAsync() {
            this.GetApplicationsVersionsTreeForShipmentAsync(null);
        }
        
        public void GetApplicationsVersionsTreeForShipmentAsync(object userState) {
            if ((this.GetApplicationsVersionsTreeForShipmentOperationCompleted == null)) {
                this.GetApplicationsVersionsTreeForShipmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetApplicationsVersionsTreeForShipmentOperationCompleted);
            }
            this.InvokeAsync("GetApplicationsVersionsTreeForShipment", new object[0], this.GetApplicationsVersionsTreeForShipmentOperationCompleted, userState);
        }
        
        private void OnGetApplicationsVersionsTreeForShipmentOperationCompleted(object arg) {
            if ((this.GetApplicationsVersionsTreeForShipmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetApplicationsVersionsTreeForShipmentCompleted(this, new GetApplicationsVersionsTreeForShipmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetAppAndVersionsByProgId", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JaltetraAppVersions GetAppAndVersionsByProgId(string progId) {
            object[] results = this.Invoke("GetAppAndVersionsByProgId", new object[] {
                        progId});
            return ((JaltetraAppVersions)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAppAndVersionsByProgId(string progId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAppAndVersionsByProgId", new object[] {
                        progId}, callback, asyncState);
        }
        
        public JaltetraAppVersions EndGetAppAndVersionsByProgId(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((JaltetraAppVersions)(results[0]));
        }
        
        public void GetAppAndVersionsByProgIdAsync(string progId) {
            this.GetAppAndVersionsByProgIdAsync(progId, null);
        }
        
        public void GetAppAndVersionsByProgIdAsync(string progId, object userState) {
            if ((this.GetAppAndVersionsByProgIdOperationCompleted == null)) {
                this.GetAppAndVersionsByProgIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAppAndVersionsByProgIdOperationCompleted);
            }
            this.InvokeAsync("GetAppAndVersionsByProgId", new object[] {
                        progId}, this.GetAppAndVersionsByProgIdOperationCompleted, userState);
        }
        
        private void OnGetAppAndVersionsByProgIdOperationCompleted(object arg) {
            if ((this.GetAppAndVersionsByProgIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAppAndVersionsByProgIdCompleted(this, new GetAppAndVersionsByProgIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetAppAndVersionsByAppId", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JaltetraAppVersions GetAppAndVersionsByAppId(string appId) {
            object[] results = this.Invoke("GetAppAndVersionsByAppId", new object[] {
                        appId});
            return ((JaltetraAppVersions)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAppAndVersionsByAppId(string appId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAppAndVersionsByAppId", new object[] {
                        appId}, callback, asyncState);
        }
        
        public JaltetraAppVersions EndGetAppAndVersionsByAppId(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((JaltetraAppVersions)(results[0]));
        }
        
        public void GetAppAndVersionsByAppIdAsync(string appId) {
            this.GetAppAndVersionsByAppIdAsync(appId, null);
        }
        
        public void GetAppAndVersionsByAppIdAsync(string appId, object userState) {
            if ((this.GetAppAndVersionsByAppIdOperationCompleted == null)) {
                this.GetAppAndVersionsByAppIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAppAndVersionsByAppIdOperationCompleted);
            }
            this.InvokeAsync("GetAppAndVersionsByAppId", new object[] {
                        appId}, this.GetAppAndVersionsByAppIdOperationCompleted, userState);
        }
        
        private void OnGetAppAndVersionsByAppIdOperationCompleted(object arg) {
            if ((this.GetAppAndVersionsByAppIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAppAndVersionsByAppIdCompleted(this, new GetAppAndVersionsByAppIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetAppAndVersionsForAssem" +
            "bly", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public JaltetraAppVersions GetAppAndVersionsForAssembly(string name, string version) {
            object[] results = this.Invoke("GetAppAndVersionsForAssembly", new object[] {
                        name,
                        version});
            return ((JaltetraAppVersions)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAppAndVersionsForAssembly(string name, string version, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAppAndVersionsForAssembly", new object[] {
                        name,
                        version}, callback, asyncState);
        }
        
        public JaltetraAppVersions EndGetAppAndVersionsForAssembly(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((JaltetraAppVersions)(results[0]));
        }
        
        public void GetAppAndVersionsForAssemblyAsync(string name, string version) {
            this.GetAppAndVersionsForAssemblyAsync(name, version, null);
        }
        
        public void GetAppAndVersionsForAssemblyAsync(string name, string version, object userState) {
            if ((this.GetAppAndVersionsForAssemblyOperationCompleted == null)) {
                this.GetAppAndVersionsForAssemblyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAppAndVersionsForAssemblyOperationCompleted);
            }
            this.InvokeAsync("GetAppAndVersionsForAssembly", new object[] {
                        name,
                        version}, this.GetAppAndVersionsForAssemblyOperationCompleted, userState);
        }
        
        private void OnGetAppAndVersionsForAssemblyOperationCompleted(object arg) {
            if ((this.GetAppAndVersionsForAssemblyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAppAndVersionsForAssemblyCompleted(this, new GetAppAndVersionsForAssemblyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetClientLocalVersions", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VersionInfoWithPolicies[] GetClientLocalVersions(ClientLocalVersionInfo[] clientLocalVersions) {
            object[] results = this.Invoke("GetClientLocalVersions", new object[] {
                        clientLocalVersions});
            return ((VersionInfoWithPolicies[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetClientLocalVersions(ClientLocalVersionInfo[] clientLocalVersions, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetClientLocalVersions", new object[] {
                        clientLocalVersions}, callback, asyncState);
        }
        
        public VersionInfoWithPolicies[] EndGetClientLocalVersions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((VersionInfoWithPolicies[])(results[0]));
        }
        
        public void GetClientLocalVersionsAsync(ClientLocalVersionInfo[] clientLocalVersions) {
            this.GetClientLocalVersionsAsync(clientLocalVersions, null);
        }
        
        public void GetClientLocalVersionsAsync(ClientLocalVersionInfo[] clientLocalVersions, object userState) {
            if ((this.GetClientLocalVersionsOperationCompleted == null)) {
                this.GetClientLocalVersionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClientLocalVersionsOperationCompleted);
            }
            this.InvokeAsync("GetClientLocalVersions", new object[] {
                        clientLocalVersions}, this.GetClientLocalVersionsOperationCompleted, userState);
        }
        
        private void OnGetClientLocalVersionsOperationCompleted(object arg) {
            if ((this.GetClientLocalVersionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetClientLocalVersionsCompleted(this, new GetClientLocalVersionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetAppsVersionsAndRedirec" +
            "tPoliciesTree", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppsAndVersionsAndRedirectPolicyVersions GetAppsVersionsAndRedirectPoliciesTree() {
            object[] results = this.Invoke("GetAppsVersionsAndRedirectPoliciesTree", new object[0]);
            return ((AppsAndVersionsAndRedirectPolicyVersions)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAppsVersionsAndRedirectPoliciesTree(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAppsVersionsAndRedirectPoliciesTree", new object[0], callback, asyncState);
        }
        
        public AppsAndVersionsAndRedirectPolicyVersions EndGetAppsVersionsAndRedirectPoliciesTree(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AppsAndVersionsAndRedirectPolicyVersions)(results[0]));
        }
        
        public void GetAppsVersionsAndRedirectPoliciesTreeAsync() {
            this.GetAppsVersionsAndRedirectPoliciesTreeAsync(null);
        }
        
        public void GetAppsVersionsAndRedirectPoliciesTreeAsync(object userState) {
            if ((this.GetAppsVersionsAndRedirectPoliciesTreeOperationCompleted == null)) {
                this.GetAppsVersionsAndRedirectPoliciesTreeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAppsVersionsAndRedirectPoliciesTreeOperationCompleted);
            }
            this.InvokeAsync("GetAppsVersionsAndRedirectPoliciesTree", new object[0], this.GetAppsVersionsAndRedirectPoliciesTreeOperationCompleted, userState);
        }
        
        private void OnGetAppsVersionsAndRedirectPoliciesTreeOperationCompleted(object arg) {
            if ((this.GetAppsVersionsAndRedirectPoliciesTreeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAppsVersionsAndRedirectPoliciesTreeCompleted(this, new GetAppsVersionsAndRedirectPoliciesTreeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetBackgroundDownloadInfo" +
            "", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BackgroundDownloadInfo GetBackgroundDownloadInfo(ClientInfo clientInfo) {
            object[] results = this.Invoke("GetBackgroundDownloadInfo", new object[] {
                        clientInfo});
            return ((BackgroundDownloadInfo)(results[0]));
        }
        
        public System.IAsyncResult BeginGetBackgroundDownloadInfo(ClientInfo clientInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetBackgroundDownloadInfo", new object[] {
                        clientInfo}, callback, asyncState);
        }
        
        public BackgroundDownloadInfo EndGetBackgroundDownloadInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BackgroundDownloadInfo)(results[0]));
        }
        
        public void GetBackgroundDownloadInfoAsync(ClientInfo clientInfo) {
            this.GetBackgroundDownloadInfoAsync(clientInfo, null);
        }
        
        public void GetBackgroundDownloadInfoAsync(ClientInfo clientInfo, object userState) {
            if ((this.GetBackgroundDownloadInfoOperationCompleted == null)) {
                this.GetBackgroundDownloadInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBackgroundDownloadInfoOperationCompleted);
            }
            this.InvokeAsync("GetBackgroundDownloadInfo", new object[] {
                        clientInfo}, this.GetBackgroundDownloadInfoOperationCompleted, userState);
        }
        
        private void OnGetBackgroundDownloadInfoOperationCompleted(object arg) {
            if ((this.GetBackgroundDownloadInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBackgroundDownloadInfoCompleted(this, new GetBackgroundDownloadInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetVersionInfoWithRedirectPol" +
            "icy", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VersionInfoWithRedirectPolicy GetVersionInfoWithRedirectPolicy(string progId, string version, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> desiredPolicyVersionId, int[] knownPolicyVersionIds) {
            object[] results = this.Invoke("GetVersionInfoWithRedirectPolicy", new object[] {
                        progId,
                        version,
                        desiredPolicyVersionId,
                        knownPolicyVersionIds});
            return ((VersionInfoWithRedirectPolicy)(results[0]));
        }
        
        public System.IAsyncResult BeginGetVersionInfoWithRedirectPolicy(string progId, string version, System.Nullable<int> desiredPolicyVersionId, int[] knownPolicyVersionIds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVersionInfoWithRedirectPolicy", new object[] {
                        progId,
                        version,
                        desiredPolicyVersionId,
                        knownPolicyVersionIds}, callback, asyncState);
        }
        
        public VersionInfoWithRedirectPolicy EndGetVersionInfoWithRedirectPolicy(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((VersionInfoWithRedirectPolicy)(results[0]));
        }
        
        public void GetVersionInfoWithRedirectPolicyAsync(string progId, string version, System.Nullable<int> desiredPolicyVersionId, int[] knownPolicyVersionIds) {
            this.GetVersionInfoWithRedirectPolicyAsync(progId, version, desiredPolicyVersionId, knownPolicyVersionIds, null);
        }
        
        public void GetVersionInfoWithRedirectPolicyAsync(string progId, string version, System.Nullable<int> desiredPolicyVersionId, int[] knownPolicyVersionIds, object userState) {
            if ((this.GetVersionInfoWithRedirectPolicyOperationCompleted == null)) {
                this.GetVersionInfoWithRedirectPolicyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersionInfoWithRedirectPolicyOperationCompleted);
            }
            this.InvokeAsync("GetVersionInfoWithRedirectPolicy", new object[] {
                        progId,
                        version,
                        desiredPolicyVersionId,
                        knownPolicyVersionIds}, this.GetVersionInfoWithRedirectPolicyOperationCompleted, userState);
        }
        
        private void OnGetVersionInfoWithRedirectPolicyOperationCompleted(object arg) {
            if ((this.GetVersionInfoWithRedirectPolicyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetVersionInfoWithRedirectPolicyCompleted(this, new GetVersionInfoWithRedirectPolicyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetVersionManifestWithRedir" +
            "ectPolicy", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VersionManifestWithRedirectPolicy GetVersionManifestWithRedirectPolicy(string versionId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> policyVersionId) {
            object[] results = this.Invoke("GetVersionManifestWithRedirectPolicy", new object[] {
                        versionId,
                        policyVersionId});
            return ((VersionManifestWithRedirectPolicy)(results[0]));
        }
        
        public System.IAsyncResult BeginGetVersionManifestWithRedirectPolicy(string versionId, System.Nullable<int> policyVersionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVersionManifestWithRedirectPolicy", new object[] {
                        versionId,
                        policyVersionId}, callback, asyncState);
        }
        
        public VersionManifestWithRedirectPolicy EndGetVersionManifestWithRedirectPolicy(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((VersionManifestWithRedirectPolicy)(results[0]));
        }
        
        public void GetVersionManifestWithRedirectPolicyAsync(string versionId, System.Nullable<int> policyVersionId) {
            this.GetVersionManifestWithRedirectPolicyAsync(versionId, policyVersionId, null);
        }
        
        public void GetVersionManifestWithRedirectPolicyAsync(string versionId, System.Nullable<int> policyVersionId, object userState) {
            if ((this.GetVersionManifestWithRedirectPolicyOperationCompleted == null)) {
                this.GetVersionManifestWithRedirectPolicyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersionManifestWithRedirectPolicyOperationCompleted);
            }
            this.InvokeAsync("GetVersionManifestWithRedirectPolicy", new object[] {
                        versionId,
                        policyVersionId}, this.GetVersionManifestWithRedirectPolicyOperationCompleted, userState);
        }
        
        private void OnGetVersionManifestWithRedirectPolicyOperationCompleted(object arg) {
            if ((this.GetVersionManifestWithRedirectPolicyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetVersionManifestWithRedirectPolicyCompleted(this, new GetVersionManifestWithRedirectPolicyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/AcknowledgeVersion3", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AcknowledgeVersion3(string versionId, string priorityToken, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> policyVersionId) {
            this.Invoke("AcknowledgeVersion3", new object[] {
                        versionId,
                        priorityToken,
                        policyVersionId});
        }
        
        public System.IAsyncResult BeginAcknowledgeVersion3(string versionId, string priorityToken, System.Nullable<int> policyVersionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AcknowledgeVersion3", new object[] {
                        versionId,
                        priorityToken,
                        policyVersionId}, callback, asyncState);
        }
        
        public void EndAcknowledgeVersion3(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void AcknowledgeVersion3Async(string versionId, string priorityToken, System.Nullable<int> policyVersionId) {
            this.AcknowledgeVersion3Async(versionId, priorityToken, policyVersionId, null);
        }
        
        public void AcknowledgeVersion3Async(string versionId, string priorityToken, System.Nullable<int> policyVersionId, object userState) {
            if ((this.AcknowledgeVersion3OperationCompleted == null)) {
                this.AcknowledgeVersion3OperationCompleted = new System.Threading.SendOrPostCallback(this.OnAcknowledgeVersion3OperationCompleted);
            }
            this.InvokeAsync("AcknowledgeVersion3", new object[] {
                        versionId,
                        priorityToken,
                        policyVersionId}, this.AcknowledgeVersion3OperationCompleted, userState);
        }
        
        private void OnAcknowledgeVersion3OperationCompleted(object arg) {
            if ((this.AcknowledgeVersion3Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AcknowledgeVersion3Completed(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetBackgroundDownloadInfo" +
            "2", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BackgroundDownloadInfo2 GetBackgroundDownloadInfo2(ClientInfo2 clientInfo) {
            object[] results = this.Invoke("GetBackgroundDownloadInfo2", new object[] {
                        clientInfo});
            return ((BackgroundDownloadInfo2)(results[0]));
        }
        
        public System.IAsyncResult BeginGetBackgroundDownloadInfo2(ClientInfo2 clientInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetBackgroundDownloadInfo2", new object[] {
                        clientInfo}, callback, asyncState);
        }
        
        public BackgroundDownloadInfo2 EndGetBackgroundDownloadInfo2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BackgroundDownloadInfo2)(results[0]));
        }
        
        public void GetBackgroundDownloadInfo2Async(ClientInfo2 clientInfo) {
            this.GetBackgroundDownloadInfo2Async(clientInfo, null);
        }
        
        public void GetBackgroundDownloadInfo2Async(ClientInfo2 clientInfo, object userState) {
            if ((this.GetBackgroundDownloadInfo2OperationCompleted == null)) {
                this.GetBackgroundDownloadInfo2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBackgroundDownloadInfo2OperationCompleted);
            }
            this.InvokeAsync("GetBackgroundDownloadInfo2", new object[] {
                        clientInfo}, this.GetBackgroundDownloadInfo2OperationCompleted, userState);
        }
        
        private void OnGetBackgroundDownloadInfo2OperationCompleted(object arg) {
            if ((this.GetBackgroundDownloadInfo2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBackgroundDownloadInfo2Completed(this, new GetBackgroundDownloadInfo2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetVersionInfoWithPolicies" +
            "", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VersionInfoWithPolicies GetVersionInfoWithPolicies(string progId, string version, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> desiredPolicyVersionId, int[] knownPolicyVersionIds) {
            object[] results = this.Invoke("GetVersionInfoWithPolicies", new object[] {
                        progId,
                        version,
                        desiredPolicyVersionId,
                        knownPolicyVersionIds});
            return ((VersionInfoWithPolicies)(results[0]));
        }
        
        public System.IAsyncResult BeginGetVersionInfoWithPolicies(string progId, string version, System.Nullable<int> desiredPolicyVersionId, int[] knownPolicyVersionIds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVersionInfoWithPolicies", new object[] {
                        progId,
                        version,
                        desiredPolicyVersionId,
                        knownPolicyVersionIds}, callback, asyncState);
        }
        
        public VersionInfoWithPolicies EndGetVersionInfoWithPolicies(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((VersionInfoWithPolicies)(results[0]));
        }
        
        public void GetVersionInfoWithPoliciesAsync(string progId, string version, System.Nullable<int> desiredPolicyVersionId, int[] knownPolicyVersionIds) {
            this.GetVersionInfoWithPoliciesAsync(progId, version, desiredPolicyVersionId, knownPolicyVersionIds, null);
        }
        
        public void GetVersionInfoWithPoliciesAsync(string progId, string version, System.Nullable<int> desiredPolicyVersionId, int[] knownPolicyVersionIds, object userState) {
            if ((this.GetVersionInfoWithPoliciesOperationCompleted == null)) {
                this.GetVersionInfoWithPoliciesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersionInfoWithPoliciesOperationCompleted);
            }
            this.InvokeAsync("GetVersionInfoWithPolicies", new object[] {
                        progId,
                        version,
                        desiredPolicyVersionId,
                        knownPolicyVersionIds}, this.GetVersionInfoWithPoliciesOperationCompleted, userState);
        }
        
        private void OnGetVersionInfoWithPoliciesOperationCompleted(object arg) {
            if ((this.GetVersionInfoWithPoliciesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetVersionInfoWithPoliciesCompleted(this, new GetVersionInfoWithPoliciesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://talrotro.com/SmartClient/Deployment/2004/07/15/GetVersionManifestWithPolic" +
            "ies", RequestNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", ResponseNamespace="http://talrotro.com/SmartClient/Deployment/2004/07/15", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VersionManifestWithPolicies GetVersionManifestWithPolicies(string versionId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> policyVersionId) {
            object[] results = this.Invoke("GetVersionManifestWithPolicies", new object[] {
                        versionId,
                        policyVersionId});
            return ((VersionManifestWithPolicies)(results[0]));
        }
        
        public System.IAsyncResult BeginGetVersionManifestWithPolicies(string versionId, System.Nullable<int> policyVersionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVersionManifestWithPolicies", new object[] {
                        versionId,
                        policyVersionId}, callback, asyncState);
        }
        
        public VersionManifestWithPolicies EndGetVersionManifestWithPolicies(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((VersionManifestWithPolicies)(results[0]));
        }
        
        public void GetVersionManifestWithPoliciesAsync(string versionId, System.Nullable<int> policyVersionId) {
            this.GetVersionManifestWithPoliciesAsync(versionId, policyVersionId, null);
        }
        
        public void GetVersionManifestWithPoliciesAsync(string versionId, System.Nullable<int> policyVersionId, object userState) {
            if ((this.GetVersionManifestWithPoliciesOperationCompleted == null)) {
                this.GetVersionManifestWithPoliciesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersionManifestWithPoliciesOperationCompleted);
            }
            this.InvokeAsync("GetVersionManifestWithPolicies", new object[] {
                        versionId,
                        policyVersionId}, this.GetVersionManifestWithPoliciesOperationCompleted, userState);
        }
        
        private void OnGetVersionManifestWithPoliciesOperationCompleted(object arg) {
            if ((this.GetVersionManifestWithPoliciesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetVersionManifestWithPoliciesCompleted(this, new GetVersionManifestWithPoliciesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
}
