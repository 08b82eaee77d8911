using System;
using System.Xml.Serialization;

namespace Talrotro.SmartClient.Util.Deployment
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://talrotro.com/SmartClient/Deployment/2004/07/15")]
    public enum ApplicationType {
        
        /// <remarks/>
        Application,
        
        /// <remarks/>
        Task,
        
        /// <remarks/>
        Package,
        
        /// <remarks/>
        ExcelApp,
        
        /// <remarks/>
        CustomStudy,
        
        /// <remarks/>
        Silverlight,
        
        /// <remarks/>
        Blur,
        
        /// <remarks/>
        JaltetraAppPortal,
        
        /// <remarks/>
        AppStoreApp,
        
        /// <remarks/>
        GlobalData,
        
        /// <remarks/>
        ExcelAppStoreApp,
    }
}
