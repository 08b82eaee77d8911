namespace Talrotro.SmartClient.Util.Deployment
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAppAndVersionsByProgIdCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetAppAndVersionsByProgIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <remarks/>
        public JaltetraAppVersions Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((JaltetraAppVersions)(this.results[0]));
            }
        }
    }
}
