/*
 * Holds the data records the smart client uses for deployment: application and version
 * descriptions, file entries, a signed security policy, a request key and a pairing of version
 * info with a file. The classes carrying XmlType attributes share one XML namespace, so
 * XmlSerializer reads and writes them as elements of the same schema. Each type defines identity
 * its own way: AppRequest by program id and allowed version, JaltetraApplication by AppId plus
 * several fields, and JaltetraVersion by many fields while hashing on Id and ordering by version
 * number. VersionFilter.Select narrows an array of JaltetraVersion to those matching a
 * VersionToken, either by Id or by a four-part version string.
 */
using System;
using System.Linq;
using System.Web.Services.Description;
using System.Xml;
using System.Xml.Serialization;

using IJaltetraVersionInfo = Talrotro.SmartClient.Util.Deployment.IJaltetraVersionInfo;

namespace Talrotro.SmartClient.Util.Deployment
{
	/// <summary>
	/// Used as a key for requests. Equality and hashing look only at ProgId and AllowedVersion, so
	/// two requests that differ only in InstallMode or UserTime count as the same, for example in a
	/// dictionary or a set.
	/// </summary>
	public class AppRequest
	{
		public AppRequest(string progId, string allowedVersion, InstallMode installMode,DateTime userTime)
		{
			ProgId = progId;
			AllowedVersion = allowedVersion;
			InstallMode = installMode;
			UserTime = userTime;
		}

		public string ProgId { get; private set; }
		public string AllowedVersion { get; private set; }
		public InstallMode InstallMode { get; private set; }
        public DateTime UserTime { get; private set; }

		public override int GetHashCode()
		{
			// Consistent with Equals, because equal ProgId and AllowedVersion give the same
			// concatenation. String concatenation treats a null part as empty, so this never
			// throws. Unequal pairs can still collide, such as ("ab", "c") and ("a", "bc"), which
			// hashing allows.
			return (ProgId + AllowedVersion).GetHashCode();
		}

		public override bool Equals(object obj)
		{
			AppRequest other = obj as AppRequest;
			// String != compares ordinal values and is case-sensitive, and two null strings count
			// as equal.
			if (other == null) return false;
            else if (ProgId != other.ProgId) return false;
			else if (AllowedVersion != other.AllowedVersion) return false;
			else return true;
		}
	}

	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
	[global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://talrotro.com/SmartClient/Deployment/2004/07/15")]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class JaltetraFile: JaltetraFileInfo
    {

		private string architectureField;

		/// <remarks/>
		public string Architecture
		{
			get
			{
				return this.architectureField;
			}
			set
			{
				this.architectureField = value;
			}
		}

		/// <summary>
		/// MemberwiseClone makes a shallow copy. Every field, including those inherited from
		/// JaltetraFileInfo, is copied by value or by reference, so any object the original refers
		/// to is shared with the copy.
		/// </summary>
		public JaltetraFile Copy()
		{
			return (JaltetraFile) MemberwiseClone();
		}
	}

	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
	[global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://talrotro.com/SmartClient/Deployment/2004/07/15")]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class JaltetraSecurityPolicy
    {

		private string hashTokenField;

		private string hashMethodField;

		/// <summary>
		/// Signature and Policy have DataType base64Binary, so XmlSerializer writes these byte
		/// arrays as base64 text.
		/// </summary>
		private byte[] signatureField;

		private int policyTypeField;

		private byte[] policyField;

		/// <remarks/>
		public string HashToken
		{
			get
			{
				return this.hashTokenField;
			}
			set
			{
				this.hashTokenField = value;
			}
		}

		/// <remarks/>
		public string HashMethod
		{
			get
			{
				return this.hashMethodField;
			}
			set
			{
				this.hashMethodField = value;
			}
		}

		/// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
		public byte[] Signature
		{
			get
			{
				return this.signatureField;
			}
			set
			{
				this.signatureField = value;
			}
		}

		/// <remarks/>
		public int PolicyType
		{
			get
			{
				return this.policyTypeField;
			}
			set
			{
				this.policyTypeField = value;
			}
		}

		/// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
		public byte[] Policy
		{
			get
			{
				return this.policyField;
			}
			set
			{
				this.policyField = value;
			}
		}

		/// <summary>
		/// Returns true only when Policy and Signature are non-null and HashMethod is non-empty.
		/// HashToken and PolicyType are not checked, and empty byte arrays still count as present.
		/// </summary>
		public bool ContainsPolicy()
		{
			return ( Policy != null && Signature != null && !String.IsNullOrEmpty(HashMethod) );
		}

	}

    /// <summary>
    /// Plain holder implementing IJaltetraVersionInfo with no XML attributes. It does not override
    /// Equals, so two instances compare by reference even when every property matches.
    /// </summary>
    public class JaltetraVersionInfo : IJaltetraVersionInfo
    {
        public string AppId { get; set; }

        public string Id { get; set; }

        public JaltetraVersionNumber Version { get; set; }

        public bool FullTrustFlag { get; set; }

        public byte TrustLevel { get; set; }

        public int RpvId { get; set; }
    }

	public static class VersionFilter
	{
		/// <summary>
		/// When token or token.Token is null, the same source array instance is returned rather
		/// than a copy. Otherwise a new array holds the matches, in source order.
		/// </summary>
		public static JaltetraVersion[] Select(JaltetraVersion[] source, VersionToken token)
		{
			if (token != null && token.Token != null)
			{
				// Rejects everything by default, so a token whose Type is neither Guid nor
				// Canonical yields an empty array instead of the source.
				Func<JaltetraVersion, bool> filter = v => false;
				if (token.Type == VersionTokenType.Guid)
				{
					// Matches on Id without regard to case under the invariant culture, so a token
					// "ABC-1" selects a version whose Id is "abc-1".
					filter = v => string.Compare(v.Id, token.Token, StringComparison.InvariantCultureIgnoreCase) == 0;
				}
				else if (token.Type == VersionTokenType.Canonical)
				{
					// Parsed once, before filtering. System.Version throws on a malformed or empty
					// string, and that exception escapes Select.
					var tokenVersion = new Version(token.Token);
					filter = v => new Version(v.Version.Major, v.Version.Minor, v.Version.Build, v.Version.Private) == tokenVersion;
				}
				// ToArray runs the query at once, so the filter chosen above is applied before
				// Select returns.
				return source.Where(v => filter(v)).ToArray();
			}
			else
			{
				return source;
			}
		}
	}

	/// <summary>
	/// Token holds either an Id or a version string. Type tells VersionFilter.Select which of the
	/// two comparisons to apply.
	/// </summary>
	public class VersionToken
	{
		public string Token { get; set; }
        public VersionTokenType Type { get; set; }
	}

	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
	[global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://talrotro.com/SmartClient/Deployment/2004/07/15")]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class JaltetraApplication
    {
        #region (X) Data
        /// <remarks/>
        private int appCategoryField;

        /// <remarks/>
        private string appIdField;

        /// <remarks/>
        private string nameField;

        /// <remarks/>
        private string mnemonicField;

        /// <remarks/>
        private bool autoUpdateField;

        /// <remarks/>
        private string progIdField;

        /// <remarks/>
        private string descriptionField;

        /// <remarks/>
        private string ownerField;

        /// <remarks/>
        private DistributionType distributionTypeField;

        /// <remarks/>
        private ApplicationType appTypeField;

        /// <remarks/>
        private string associatedTaskField;

        /// <remarks/>
        private LaunchMode appLaunchModeField;

        /// <summary>
        /// Has no XML attribute of its own, so it is serialized like the other public properties.
        /// Equals ignores it.
        /// </summary>
        private AppProcessMode processModeField;

        /// <remarks/>
        private System.Nullable<System.DateTime> _lastAccessDate;

        /// <remarks/>
        private System.Nullable<System.DateTime> _lastEntryDate;

        /// <remarks/>
        private bool appStoreVisibleField;

        #endregion (X) Data

        /// <summary>
        /// Strings start empty rather than null, so Equals and GetHashCode work on a fresh
        /// instance. Setting AppId to null later makes both throw NullReferenceException.
        /// </summary>
        public JaltetraApplication()
        {
            AppId = "";
            AutoUpdate = false;
            Description = "";
            Name = "";
            ProgId = "";
        }

        public override int GetHashCode()
        {
            // Hashes only AppId. This stays consistent with Equals, which requires equal AppId.
            return AppId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Besides AppId, the comparison checks AutoUpdate, Description, both dates, Name,
            // ProgId, AppLaunchMode and AppType. AppCategory, Mnemonic, Owner, DistributionType,
            // AssociatedTask, ProcessMode and AppStoreVisible are ignored.
            var other = obj as JaltetraApplication;
            if (other == null) return false;
            else if (!AppId.Equals(other.AppId)) return false;
            else if (AutoUpdate != other.AutoUpdate) return false;
            else if (Description != other.Description) return false;
            else if (LastAccessDate != other.LastAccessDate) return false;
            else if (LastEntryDate != other.LastEntryDate) return false;
            else if (Name != other.Name) return false;
            else if (ProgId != other.ProgId) return false;
            else if (AppLaunchMode != other.AppLaunchMode) return false;
            else if (AppType != other.AppType) return false;
            return true;
        }

        public override string ToString()
        {
            // For example, Name "Ledger" and AppId "42" give "Ledger (42)".
            return string.Format("{0} ({1})", Name, AppId);
        }

        /// <remarks/>
        public int AppCategory
        {
            get
            {
                return this.appCategoryField;
            }
            set
            {
                this.appCategoryField = value;
            }
        }

        /// <remarks/>
        public string AppId
        {
            get
            {
                return this.appIdField;
            }
            set
            {
                this.appIdField = value;
            }
        }

        /// <remarks/>
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public string Mnemonic
        {
            get
            {
                return this.mnemonicField;
            }
            set
            {
                this.mnemonicField = value;
            }
        }

        /// <remarks/>
        public bool AutoUpdate
        {
            get
            {
                return this.autoUpdateField;
            }
            set
            {
                this.autoUpdateField = value;
            }
        }

        /// <remarks/>
        public string ProgId
        {
            get
            {
                return this.progIdField;
            }
            set
            {
                this.progIdField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public string Owner
        {
            get
            {
                return this.ownerField;
            }
            set
            {
                this.ownerField = value;
            }
        }

        /// <remarks/>
        public DistributionType DistributionType
        {
            get
            {
                return this.distributionTypeField;
            }
            set
            {
                this.distributionTypeField = value;
            }
        }

        /// <remarks/>
        public ApplicationType AppType
        {
            get
            {
                return this.appTypeField;
            }
            set
            {
                this.appTypeField = value;
            }
        }

        /// <remarks/>
        public string AssociatedTask
        {
            get
            {
                return this.associatedTaskField;
            }
            set
            {
                this.associatedTaskField = value;
            }
        }

        /// <remarks/>
        public LaunchMode AppLaunchMode
        {
            get
            {
                return this.appLaunchModeField;
            }
            set
            {
                this.appLaunchModeField = value;
            }
        }

        public AppProcessMode ProcessMode
        {
            get
            {
                return this.processModeField;
            }
            set
            {
                this.processModeField = value;
            }
        }

        /// <remarks/>
        public System.Nullable<System.DateTime> LastAccessDate
        {
            get
            {
                return this._lastAccessDate;
            }
            set
            {
                this._lastAccessDate = value;
            }
        }

        /// <remarks/>
        public System.Nullable<System.DateTime> LastEntryDate
        {
            get
            {
                return this._lastEntryDate;
            }
            set
            {
                this._lastEntryDate = value;
            }
        }

        /// <remarks/>
        public bool AppStoreVisible
        {
            get
            {
                return this.appStoreVisibleField;
            }
            set
            {
                this.appStoreVisibleField = value;
            }
        }
    }

	/// <summary>
	/// Binary serialization needs the runtime types of both fields to be serializable. JaltetraFile
	/// and JaltetraVersion are marked so, JaltetraVersionInfo is not.
	/// </summary>
	[Serializable]
	public class JaltetraFileVersion
	{
		/// <summary>
		/// Both fields are readonly and set only in the constructor, so the pairing cannot be
		/// changed. The referenced objects themselves remain mutable.
		/// </summary>
		private readonly IJaltetraVersionInfo _version;
		private readonly JaltetraFile _file;
		
		/// <summary>
		/// Neither argument is checked, so Version or File may be null.
		/// </summary>
		public JaltetraFileVersion(IJaltetraVersionInfo version, JaltetraFile file)
		{
			_version = version;
			_file = file;
		}

		public IJaltetraVersionInfo Version
		{
			get { return _version; }
		}

		public JaltetraFile File
		{
			get { return _file; }
		}
	}

	/// <remarks/>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
	[global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://talrotro.com/SmartClient/Deployment/2004/07/15")]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[
		global::System.Diagnostics.DebuggerDisplayAttribute("{Version}"),
	]
	public class JaltetraVersion : IJaltetraVersionInfo, global::System.IComparable, global::System.IComparable<JaltetraVersion>, global::System.IEquatable<JaltetraVersion>
    {

		#region (X) Data

		/// <remarks/>
		private System.Xml.XmlElement[] anyField;

		/// <remarks/>
		private string appIdField;

		/// <remarks/>
		private string idField;

		/// <remarks/>
		private JaltetraVersionNumber versionField;

		/// <remarks/>
		private JaltetraVersionNumber minClientVersionField;

		/// <remarks/>
		private JaltetraVersionNumber maxClientVersionField;

		/// <remarks/>
		private string labelField;

		/// <remarks/>
		private string commentField;

		/// <remarks/>
		private string mainAssemblyField;

		/// <remarks/>
		private string mainClassField;

		/// <remarks/>
		private string windowModeField;

		/// <remarks/>
		private bool blackListFlagField;

		/// <remarks/>
		private bool fullTrustFlagField;

		/// <remarks/>
		private byte trustLevelField;

		/// <remarks/>
        private ReleaseType releaseTypeField;

		/// <remarks/>
		private Schedule scheduleField;

		/// <remarks/>
		private System.Nullable<int> _entryToken;

        /// <summary>
        /// winform only
        /// </summary>
        public System.Nullable<int> FormsEntryToken
        {
            get { return _entryToken; }
            set { _entryToken = value; }
        }

        /// <remarks/>
        private System.Nullable<int> _wpfEntryToken;

        /// <summary>
        /// wpf only
        /// </summary>
        public System.Nullable<int> WpfEntryToken
        {
            get { return _wpfEntryToken; }
            set { _wpfEntryToken = value; }
        }

		/// <remarks/>
		private JaltetraFile metadataField;

        /// <remarks/>
        private string _installerFileId;

        /// <remarks/>
        public string InstallerFileId
        {
            get { return _installerFileId; }
            set { _installerFileId = value; }
        }
		
		/// <remarks/>
		private bool hasBBAAccessField;

		/// <remarks/>
		private bool isDomainSharedField;

        /// <remarks/>
        public int RpvId { get; set; }

		#endregion (X) Data

		/// <summary>
		/// Version starts as a new JaltetraVersionNumber, so Equals and CompareTo can read its
		/// parts on a fresh instance. MinClientVersion, MaxClientVersion and Metadata are left
		/// unset.
		/// </summary>
		public JaltetraVersion()
		{
			AppId = "";
			BlackListFlag = false;
			Comment = "";
			Id = "";
			Label = "";
			MainAssembly = "";
			MainClass = "";
			Version = new JaltetraVersionNumber();
			WindowMode = "";
            RpvId = 0;
		}

        /// <summary>
        /// Any object that is not a JaltetraVersion compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as JaltetraVersion);
        }

        /// <summary>
        /// The &amp;= operator evaluates every comparison instead of stopping at the first
        /// mismatch. Label, Comment, the client version bounds, Schedule, Metadata, HasBBAAccess,
        /// IsDomainShared, RpvId and Any are not compared.
        /// </summary>
        public bool Equals(JaltetraVersion version)
        {
            if (version == null) return false;
            // The class does not overload ==, so this is a reference check that skips the field
            // comparisons when an object is compared with itself.
            if (version == this) return true;

            bool result = (AppId == version.AppId);

            result &= (BlackListFlag == version.BlackListFlag);
            result &= (Id == version.Id);
            result &= (FormsEntryToken == version.FormsEntryToken);
            result &= (WpfEntryToken == version.WpfEntryToken);
            result &= (MainAssembly == version.MainAssembly);
            result &= (MainClass == version.MainClass);
            result &= (WindowMode == version.WindowMode);
            // Reads the version parts directly, so a null Version on either side throws
            // NullReferenceException.
            result &= (Version.Build == version.Version.Build);
            result &= (Version.Major == version.Version.Major);
            result &= (Version.Minor == version.Version.Minor);
            result &= (Version.Private == version.Version.Private);
            result &= (this.ReleaseType == version.ReleaseType);
            result &= (FullTrustFlag == version.FullTrustFlag);
            result &= (this.TrustLevel == version.TrustLevel);
            result &= (this.InstallerFileId == version.InstallerFileId);

            return result;
        }

        public override int GetHashCode()
        {
            // Consistent with Equals, which requires equal Id. A null Id makes this throw.
            return Id.GetHashCode();
        }

		/// <summary>
		/// Orders only by Version. A null argument sorts before this one (returns 1). When
		/// this.Version is null, the result is -1 if the other has a Version and 0 if neither does.
		/// Two versions with the same number compare 0 even when Equals returns false.
		/// </summary>
		public int CompareTo(JaltetraVersion version)
		{
			if (version == null) return 1;
			else if (version == this) return 0;
			else if (Version == null)
			{
				if (version.Version != null)
					return -1;
				return 0;
			}
            return Version.CompareTo(version.Version);
		}

        public int CompareTo(object obj)
        {
            // Any argument that is not a JaltetraVersion becomes null, so the result is 1 and no
            // ArgumentException is thrown.
            return CompareTo(obj as JaltetraVersion);
        }

		/// <remarks/>
		[global::System.Xml.Serialization.XmlAnyElementAttribute()]
		public System.Xml.XmlElement[] Any
		{
			// XmlAnyElement collects child elements that match no other property, so unrecognized
			// XML kept here is written back out on serialization.
			get
			{
				return this.anyField;
			}
			set
			{
				this.anyField = value;
			}
		}

		/// <remarks/>
		public string AppId
		{
			get
			{
				return this.appIdField;
			}
			set
			{
				this.appIdField = value;
			}
		}

		/// <remarks/>
		public string Id
		{
			get
			{
				return this.idField;
			}
			set
			{
				this.idField = value;
			}
		}

		/// <remarks/>
		public JaltetraVersionNumber Version
		{
			get
			{
				return this.versionField;
			}
			set
			{
				this.versionField = value;
			}
		}

		/// <remarks/>
		public JaltetraVersionNumber MinClientVersion
		{
			get
			{
				return this.minClientVersionField;
			}
			set
			{
				this.minClientVersionField = value;
			}
		}

		/// <remarks/>
		public JaltetraVersionNumber MaxClientVersion
		{
			get
			{
				return this.maxClientVersionField;
			}
			set
			{
				this.maxClientVersionField = value;
			}
		}

		/// <remarks/>
		public string Label
		{
			get
			{
				return this.labelField;
			}
			set
			{
				this.labelField = value;
			}
		}

		/// <remarks/>
		public string Comment
		{
			get
			{
				return this.commentField;
			}
			set
			{
				this.commentField = value;
			}
		}

		/// <remarks/>
		public string MainAssembly
		{
			get
			{
				return this.mainAssemblyField;
			}
			set
			{
				this.mainAssemblyField = value;
			}
		}

		/// <remarks/>
		public string MainClass
		{
			get
			{
				return this.mainClassField;
			}
			set
			{
				this.mainClassField = value;
			}
		}

		/// <remarks/>
		public string WindowMode
		{
			get
			{
				return this.windowModeField;
			}
			set
			{
				this.windowModeField = value;
			}
		}

		/// <remarks/>
		public bool BlackListFlag
		{
			get
			{
				return this.blackListFlagField;
			}
			set
			{
				this.blackListFlagField = value;
			}
		}

		/// <remarks/>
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

		/// <remarks/>
		public ReleaseType ReleaseType
		{
			get
			{
				return this.releaseTypeField;
			}
			set
			{
				this.releaseTypeField = value;
			}
		}

		/// <remarks/>
		public Schedule Schedule
		{
			get
			{
				return this.scheduleField;
			}
			set
			{
				this.scheduleField = value;
			}
		}

		/// <remarks/>
		public JaltetraFile Metadata
		{
			get
			{
				return this.metadataField;
			}
			set
			{
				this.metadataField = value;
			}
		}

		/// <remarks/>
		public bool HasBBAAccess
		{
			get
			{
				return this.hasBBAAccessField;
			}
			set
			{
				this.hasBBAAccessField = value;
			}
		}

		/// <remarks/>
		public bool IsDomainShared
		{
			get
			{
				return this.isDomainSharedField;
			}
			set
			{
				this.isDomainSharedField = value;
			}
		}
	}
}
