using System.Runtime.Serialization;

namespace Talrotro.Messaging.EventBus.Msg
{
	// Classes
    [DataContract]
    public class Connect
    {
		public Connect() { init(); }

        // DataContract Members
        /// <summary>
        /// The client class id the client connects with; the broker makes it unique.
        /// </summary>
        [DataMember]
        public string Id
        {
            get { return d_Id; }
            set { d_Id = value; }
        }

		// Equality
		public override bool Equals(object o)
		{
			if (o is Connect) {
				Connect rhs = (Connect) o;
				if (d_Id != null) {
					if (!d_Id.Equals(rhs.d_Id)) return false;
				}
				return true;
			}
			else return false;
		}

		// Hash Table
		public override int GetHashCode()
		{
			return (d_Id ?? "").GetHashCode();
		}

		// Members

		private void init()
		{

			// DataContract Members
		    d_Id = "";
		}

		// Members
        private string d_Id;
    }
}
