using System;
using System.Xml.Serialization;
using System.Diagnostics;
using System.ComponentModel;
using System.Globalization;


namespace Talrotro.SmartClient.Util.Deployment {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://deployment.example/SmartClient/Deployment/2004/07/15")]
    public class JaltetraVersionNumber : System.MarshalByRefObject, IComparable, IComparable<JaltetraVersionNumber>, IEquatable<JaltetraVersionNumber> {
        
        private int majorField;
        
        private int minorField;
        
        private int buildField;
        
        private int privateField;

        public JaltetraVersionNumber() {}

        private JaltetraVersionNumber(int major, int minor, int build, int revision) {
            this.majorField = major;
            this.minorField = minor;
            this.buildField = build;
            this.privateField = revision;
        }

        public static JaltetraVersionNumber Parse(String version) {
            string[] parts = version.Split(new char[] { '.' });
            try {
                return new JaltetraVersionNumber(int.Parse(parts[0], CultureInfo.InvariantCulture),
                                            int.Parse(parts[1], CultureInfo.InvariantCulture),
                                            int.Parse(parts[2], CultureInfo.InvariantCulture),
                                            int.Parse(parts[3], CultureInfo.InvariantCulture));
            } catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException) {
                string message = String.Format("Cannot parse JaltetraVersionNumber \"{0}\", culture={1}, UI culture={2}",
                                                version,
                                                CultureInfo.CurrentCulture.Name,
                                                CultureInfo.CurrentUICulture.Name);
                throw new FormatException(message, ex);
            }
        }

		public int CompareTo(JaltetraVersionNumber version) {
			if ((object)version == null)
				return 1;
			if ((object)version == (object)this)
				return 0;
			if (this.Major != version.Major) {
				return (this.Major > version.Major) ? 1 : -1;
			} else if (this.Minor != version.Minor) {
				return (this.Minor > version.Minor) ? 1 : -1;
			} else if (this.Build != version.Build) {
				return (this.Build > version.Build) ? 1 : -1;
			} else if (this.Private != version.Private) {
				return (this.Private > version.Private) ? 1 : -1;
			} else {
				return 0;
			}
		}

		public int CompareTo(Object obj) {
			return CompareTo(obj as JaltetraVersionNumber);
		}

		public bool Equals(JaltetraVersionNumber version) {
			if ((object)version == null)
				return false;
			if ((object)version == (object)this)
				return true;
			return CompareTo(version) == 0;
		}

		public override bool Equals(object obj) {
			return Equals(obj as JaltetraVersionNumber);
		}

		public override int GetHashCode() {
			//
			// 4 bits for major, 8 bits for minor, 8 bits for build, 12 bits for private
			//
			int hash = 0x0;
			hash |= (this.Major & 0x0F) << 28;
			hash |= (this.Minor & 0xFF) << 20;
			hash |= (this.Build & 0xFF) << 12;
			hash |= (this.Private & 0xFFF);

			return hash;
		}

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}",
                                 this.Major,
                                 this.Minor,
                                 this.Build,
                                 this.Private);
        }

		public static bool operator == (JaltetraVersionNumber v1, JaltetraVersionNumber v2) {
			return Equals(v1, v2);
		}

		public static bool operator != (JaltetraVersionNumber v1, JaltetraVersionNumber v2) {
			return !Equals(v1, v2);
		}

		static public implicit operator JaltetraVersionNumber (System.Version version) {
			// A Version without build or revision reports -1 for them; they count as 0 here.
			return new JaltetraVersionNumber(version.Major, version.Minor,
										Math.Max(0, version.Build), Math.Max(0, version.Revision));
		}

		static public explicit operator System.Version (JaltetraVersionNumber version) {
			return new System.Version(version.Major, version.Minor,
									   version.Build, version.Private);
		}

        public int Major {
            get {
                return this.majorField;
            }
            set {
                this.majorField = value;
            }
        }
        
        public int Minor {
            get {
                return this.minorField;
            }
            set {
                this.minorField = value;
            }
        }
        
        public int Build {
            get {
                return this.buildField;
            }
            set {
                this.buildField = value;
            }
        }
        
        public int Private {
            get {
                return this.privateField;
            }
            set {
                this.privateField = value;
            }
        }
    }
}
