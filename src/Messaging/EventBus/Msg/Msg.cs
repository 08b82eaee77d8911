/*
 * Defines the event-bus message payloads as data contracts, plus two envelope classes, Request and
 * Response, that each hold at most one payload tagged by a SelectionId. A caller picks a payload
 * with makeSelection or a typed setter, fills it in, and calls ToJson. ToJson writes a one-key
 * JSON object whose key names the payload type and whose value is the DataContractJsonSerializer
 * output for that payload. FromJson reverses this: it reads the key, deserializes the rest as that
 * type and stores it through the matching setter. The typed getters throw unless the stored tag
 * matches, so callers check GetSelectionId before reading.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.IO;
using System.Collections.Generic;

namespace Talrotro.Messaging.EventBus.Msg
{
	// Classes
    [DataContract]
    public class Publish
    {
		/// <summary>
		/// The constructor starts every string as empty rather than null.
		/// DataContractJsonSerializer does not run constructors, so a deserialized message keeps
		/// null for any member missing from the JSON; that is why Equals and GetHashCode guard
		/// against null.
		/// </summary>
		public Publish() { init(); }

        // DataContract Members
        [DataMember]
        public string SessionId
        {
            get { return d_SessionId; }
            set { d_SessionId = value; }
        }
        [DataMember]
        public string Topic
        {
            get { return d_Topic; }
            set { d_Topic = value; }
        }
        [DataMember]
        public string PublisherId
        {
            get { return d_PublisherId; }
            set { d_PublisherId = value; }
        }
        [DataMember]
        public string TargetId
        {
            get { return d_TargetId; }
            set { d_TargetId = value; }
        }
        [DataMember]
        public string Content
        {
            get { return d_Content; }
            set { d_Content = value; }
        }

		// Equality
		public override bool Equals(object o)
		{
			// Each string is compared, ordinal and case-sensitive, only when it is non-null on
			// this instance; a null here is not checked against rhs. For example, a Publish whose
			// Topic is null equals one whose Topic is "x" when the other four fields agree.
			if (o is Publish) {
				Publish rhs = (Publish) o;
				if (d_SessionId != null) {
					if (!d_SessionId.Equals(rhs.d_SessionId)) return false;
				}
				if (d_Topic != null) {
					if (!d_Topic.Equals(rhs.d_Topic)) return false;
				}
				if (d_PublisherId != null) {
					if (!d_PublisherId.Equals(rhs.d_PublisherId)) return false;
				}
				if (d_TargetId != null) {
					if (!d_TargetId.Equals(rhs.d_TargetId)) return false;
				}
				if (d_Content != null) {
					if (!d_Content.Equals(rhs.d_Content)) return false;
				}
				return true;
			}
			else return false;
		}

		// Hash Table
		public override int GetHashCode()
		{
			// Built from the fields Equals compares, so equal messages hash alike.
			return (d_SessionId ?? "").GetHashCode() ^ (d_Topic ?? "").GetHashCode() ^ (d_PublisherId ?? "").GetHashCode() ^ (d_TargetId ?? "").GetHashCode()
				^ (d_Content ?? "").GetHashCode();
		}

		// Members

		private void init()
		{

			// DataContract Members
		    d_SessionId = "";
		    d_Topic = "";
		    d_PublisherId = "";
		    d_TargetId = "";
		    d_Content = "";
		}

		// Members
        private string d_SessionId;
        private string d_Topic;
        private string d_PublisherId;
        private string d_TargetId;
        private string d_Content;
    }

	// Classes
    [DataContract]
    public class OpenTopicParams
    {
		public OpenTopicParams() { init(); }

        // DataContract Members
        [DataMember]
        public bool IsCloseEnd
        {
            get { return d_IsCloseEnd; }
            set { d_IsCloseEnd = value; }
        }
        [DataMember]
        public int NumOfParticipants
        {
            get { return d_NumOfParticipants; }
            set { d_NumOfParticipants = value; }
        }
        [DataMember]
        public bool IsOwner
        {
            get { return d_IsOwner; }
            set { d_IsOwner = value; }
        }
        [DataMember]
        public bool NoEcho
        {
            get { return d_NoEcho; }
            set { d_NoEcho = value; }
        }
        //Enumeration: OpenMode
        public OpenTopicMode OpenMode
        {
            // OpenMode has no DataMember attribute; it is kept as an int and reaches the wire only
            // through OpenModeString.
            get { return (OpenTopicMode)d_OpenMode; }
            set { d_OpenMode = (int) value; }
        }

        // DataContract Members
        [DataMember(Name="OpenMode")]
        public string OpenModeString
        {
            // Formats the enum as its member name, so the JSON carries a name such as the member's
            // identifier rather than its number.
            get { return string.Format("{0}", OpenMode); }
            // Enum.Parse here is case-sensitive and also accepts a numeric string. It throws
            // ArgumentException for a name that is not a member of OpenTopicMode and
            // ArgumentNullException for null, so a bad mode fails the whole deserialization.
            set { OpenMode = (OpenTopicMode) Enum.Parse(typeof(OpenTopicMode), value); }
        }

		// Equality
		public override bool Equals(object o)
		{
			// Every field takes part, including the raw OpenMode int, so two instances are equal
			// only when all three flags, the participant count and the mode match.
			if (o is OpenTopicParams) {
				OpenTopicParams rhs = (OpenTopicParams) o;
				if (d_IsCloseEnd == rhs.d_IsCloseEnd) {
					// Support Equality Test
				}
				else {
					return false;
				}
				if (d_NumOfParticipants == rhs.d_NumOfParticipants) {
					// Support Equality Test
				}
				else {
					return false;
				}
				if (d_IsOwner == rhs.d_IsOwner) {
					// Support Equality Test
				}
				else {
					return false;
				}
				if (d_NoEcho == rhs.d_NoEcho) {
					// Support Equality Test
				}
				else {
					return false;
				}
				if (d_OpenMode == rhs.d_OpenMode) {
					// Support Equality Test
				}
				else {
					return false;
				}
				return true;
			}
			else return false;
		}

		// Hash Table
		public override int GetHashCode()
		{
			// Places the fields in separate bit ranges: the flags in bits 0 to 2, OpenMode from
			// bit 4 and the participant count from bit 8. For example, 3 participants, mode 1,
			// with IsCloseEnd and NoEcho set, gives 768 ^ 16 ^ 1 ^ 4 = 789. Modes of 16 or more
			// overlap the count bits, which only adds collisions.
			return (d_NumOfParticipants << 8) ^ (d_OpenMode << 4) ^ (d_IsCloseEnd ? 1 : 0) ^ (d_IsOwner ? 2 : 0) ^ (d_NoEcho ? 4 : 0);
		}

		// Members

		private void init()
		{
			d_IsCloseEnd = false;
            d_NumOfParticipants = 0;
            d_IsOwner = false;
            d_NoEcho = false;
            // DataContract Members
            d_OpenMode = 0;
		}

		// Members
        private bool d_IsCloseEnd;
        private int d_NumOfParticipants;
        private bool d_IsOwner;
        private bool d_NoEcho;
        private int d_OpenMode;
    }

	// Classes
    [DataContract]
    public class Subscribe
    {
		public Subscribe() { init(); }

        // DataContract Members
        [DataMember]
        public string SessionId
        {
            get { return d_SessionId; }
            set { d_SessionId = value; }
        }
        [DataMember]
        public string Topic
        {
            get { return d_Topic; }
            set { d_Topic = value; }
        }
        [DataMember]
        public string Id
        {
            get { return d_Id; }
            set { d_Id = value; }
        }
        [DataMember]
        public OpenTopicParams OpenTopicParams
        {
            get { return d_OpenTopicParams; }
            set { d_OpenTopicParams = value; }
        }

		// Equality
		public override bool Equals(object o)
		{
			// OpenTopicParams is compared through its own Equals when it is set on this instance;
			// a null here skips that check, as it does for the strings.
			if (o is Subscribe) {
				Subscribe rhs = (Subscribe) o;
				if (d_SessionId != null) {
					if (!d_SessionId.Equals(rhs.d_SessionId)) return false;
				}
				if (d_Topic != null) {
					if (!d_Topic.Equals(rhs.d_Topic)) return false;
				}
				if (d_Id != null) {
					if (!d_Id.Equals(rhs.d_Id)) return false;
				}
				if (d_OpenTopicParams != null) {
					if (!d_OpenTopicParams.Equals(rhs.d_OpenTopicParams)) return false;
				}
				return true;
			}
			else return false;
		}

		// Hash Table
		public override int GetHashCode()
		{
			// Only the three strings are hashed, so messages that differ only in OpenTopicParams
			// share a hash but still compare unequal.
			return (d_SessionId ?? "").GetHashCode() ^ (d_Topic ?? "").GetHashCode() ^ (d_Id ?? "").GetHashCode();
		}

		// Members

		private void init()
		{

			// DataContract Members
		    d_SessionId = "";
		    d_Topic = "";
		    d_Id = "";
		    // Unlike the strings, OpenTopicParams starts null, so a Subscribe built without
		    // setting it carries no open parameters.
		    d_OpenTopicParams = null;
		}

		// Members
        private string d_SessionId;
        private string d_Topic;
        private string d_Id;
        private OpenTopicParams d_OpenTopicParams;
    }

	// Classes
    [DataContract]
    public class Unsubscribe
    {
		public Unsubscribe() { init(); }

        // DataContract Members
        [DataMember]
        public string SessionId
        {
            get { return d_SessionId; }
            set { d_SessionId = value; }
        }
        [DataMember]
        public string Topic
        {
            get { return d_Topic; }
            set { d_Topic = value; }
        }
        [DataMember]
        public string Id
        {
            get { return d_Id; }
            set { d_Id = value; }
        }

		// Equality
		public override bool Equals(object o)
		{
			// Same rule as the other messages: each string is checked only when it is non-null on
			// this instance.
			if (o is Unsubscribe) {
				Unsubscribe rhs = (Unsubscribe) o;
				if (d_SessionId != null) {
					if (!d_SessionId.Equals(rhs.d_SessionId)) return false;
				}
				if (d_Topic != null) {
					if (!d_Topic.Equals(rhs.d_Topic)) return false;
				}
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
			return (d_SessionId ?? "").GetHashCode() ^ (d_Topic ?? "").GetHashCode() ^ (d_Id ?? "").GetHashCode();
		}

		// Members

		private void init()
		{

			// DataContract Members
		    d_SessionId = "";
		    d_Topic = "";
		    d_Id = "";
		}

		// Members
        private string d_SessionId;
        private string d_Topic;
        private string d_Id;
    }

	// Classes
    [DataContract]
    public class CloseTopic
    {
		/// <summary>
		/// CloseTopic names a topic within a session; both strings start empty.
		/// </summary>
		public CloseTopic() { init(); }

        // DataContract Members
        [DataMember]
        public string SessionId
        {
            get { return d_SessionId; }
            set { d_SessionId = value; }
        }
        [DataMember]
        public string Topic
        {
            get { return d_Topic; }
            set { d_Topic = value; }
        }

		// Equality
		public override bool Equals(object o)
		{
			if (o is CloseTopic) {
				CloseTopic rhs = (CloseTopic) o;
				if (d_SessionId != null) {
					if (!d_SessionId.Equals(rhs.d_SessionId)) return false;
				}
				if (d_Topic != null) {
					if (!d_Topic.Equals(rhs.d_Topic)) return false;
				}
				return true;
			}
			else return false;
		}

		// Hash Table
		public override int GetHashCode()
		{
			return (d_SessionId ?? "").GetHashCode() ^ (d_Topic ?? "").GetHashCode();
		}

		// Members

		private void init()
		{

			// DataContract Members
		    d_SessionId = "";
		    d_Topic = "";
		}

		// Members
        private string d_SessionId;
        private string d_Topic;
    }

    /// <summary>
    /// Name/value pair carried in AdminEvent.Properties; its Equals is what AdminEvent uses for
    /// each list element.
    /// </summary>
    [DataContract]
    public class Property
    {
		public Property() { init(); }

        // DataContract Members
        [DataMember]
        public string Name
        {
            get { return d_Name; }
            set { d_Name = value; }
        }
        [DataMember]
        public string Value
        {
            get { return d_Value; }
            set { d_Value = value; }
        }

		// Equality
		public override bool Equals(object o)
		{
			if (o is Property) {
				Property rhs = (Property) o;
				if (d_Name != null) {
					if (!d_Name.Equals(rhs.d_Name)) return false;
				}
				if (d_Value != null) {
					if (!d_Value.Equals(rhs.d_Value)) return false;
				}
				return true;
			}
			else return false;
		}

		// Hash Table
		public override int GetHashCode()
		{
			return (d_Name ?? "").GetHashCode() ^ (d_Value ?? "").GetHashCode();
		}

		// Members

		private void init()
		{

			// DataContract Members
		    d_Name = "";
		    d_Value = "";
		}

		// Members
        private string d_Name;
        private string d_Value;
    }

	// Classes
    [DataContract]
    public class AdminEvent
    {
		public AdminEvent() { init(); }

        // DataContract Members
        [DataMember]
        public string EventType
        {
            get { return d_EventType; }
            set { d_EventType = value; }
        }
        [DataMember]
        public string SessionId
        {
            get { return d_SessionId; }
            set { d_SessionId = value; }
        }
        [DataMember]
        public string Topic
        {
            get { return d_Topic; }
            set { d_Topic = value; }
        }
        [DataMember]
        public IList<Property> Properties
        {
            get { return d_Properties; }
            set { d_Properties = value; }
        }

		// Equality
		public override bool Equals(object o)
		{
			if (o is AdminEvent) {
				AdminEvent rhs = (AdminEvent) o;
				if (d_EventType != null) {
					if (!d_EventType.Equals(rhs.d_EventType)) return false;
				}
				if (d_SessionId != null) {
					if (!d_SessionId.Equals(rhs.d_SessionId)) return false;
				}
				if (d_Topic != null) {
					if (!d_Topic.Equals(rhs.d_Topic)) return false;
				}
				// The Properties lists are compared item by item, in order, with Property.Equals.
				if (d_Properties != null || rhs.d_Properties != null) {
					if (d_Properties == null || rhs.d_Properties == null) return false;
					if (d_Properties.Count != rhs.d_Properties.Count) return false;
					for (int i = 0; i < d_Properties.Count; i++) {
						// The static object.Equals handles null list items: two nulls match, one
						// null fails, and otherwise Property.Equals decides.
						if (!Equals(d_Properties[i], rhs.d_Properties[i])) return false;
					}
				}
				return true;
			}
			else return false;
		}

		// Hash Table
		public override int GetHashCode()
		{
			// Properties is left out of the hash, so events that differ only in their property
			// lists share a hash while Equals still tells them apart.
			return (d_EventType ?? "").GetHashCode() ^ (d_SessionId ?? "").GetHashCode() ^ (d_Topic ?? "").GetHashCode();
		}


		// Members

		private void init()
		{

			// DataContract Members
		    d_EventType = "";
		    d_SessionId = "";
		    d_Topic = "";
		    // A fresh empty list, so a constructed event has non-null Properties and two new
		    // events compare equal.
		    d_Properties = new List<Property>();
		}

		// Members
        private string d_EventType;
        private string d_SessionId;
        private string d_Topic;
        private IList<Property> d_Properties;
    }

	// Choice Class
	public class Request
	{
		// Constructor
		public Request()
		{
			// A new Request holds no payload (tag Undefined, selection null), so every typed
			// getter throws and ToJson fails until a payload is chosen.
			reset();
		}

		// Clone
		public Object Clone()
		{
			// Copies the tag and the payload reference, not the payload itself. The clone and the
			// original share one message object, so a field changed through either shows in both.
			Request result = new Request();
			result.d_selectionId = this.d_selectionId;
			result.d_selection = this.d_selection;
			return result;
		}

		// Manipulators
		public void reset()
		{
			d_selectionId = SelectionId.Undefined;
			d_selection = null;
		}

		public int selectionId()
		{
			return (int) d_selectionId;
		}

		public SelectionId GetSelectionId()
		{
			return d_selectionId;
		}
	
		/// <summary>
		/// Replaces the payload with a fresh default instance of the chosen type and returns 0. Any
		/// other value, including Undefined (-1), returns -1 and leaves the current tag and payload
		/// untouched. For example, 2 installs a new Subscribe, while 9 returns -1.
		/// </summary>
		public int makeSelection(int selectionId)
		{
			switch ((SelectionId)selectionId)
			{
				case SelectionId.Connect:
				{
					d_selectionId = SelectionId.Connect;
					d_selection = new Connect();
					return 0;
				}
				case SelectionId.Publish:
				{
					d_selectionId = SelectionId.Publish;
					d_selection = new Publish();
					return 0;
				}
				case SelectionId.Subscribe:
				{
					d_selectionId = SelectionId.Subscribe;
					d_selection = new Subscribe();
					return 0;
				}
				case SelectionId.Unsubscribe:
				{
					d_selectionId = SelectionId.Unsubscribe;
					d_selection = new Unsubscribe();
					return 0;
				}
				case SelectionId.CloseTopic:
				{
					d_selectionId = SelectionId.CloseTopic;
					d_selection = new CloseTopic();
					return 0;
				}
				case SelectionId.AdminEvent:
				{
					d_selectionId = SelectionId.AdminEvent;
					d_selection = new AdminEvent();
					return 0;
				}
				default:
					return -1;
			}
		}

		public void makeSelection(SelectionId selectionId)
		{
			// Turns the -1 status into ArgumentException, so passing SelectionId.Undefined throws
			// instead of clearing the request.
			int rc = makeSelection((int) selectionId);
			if (rc < 0) {
				throw new ArgumentException("Invalid selectionId");
			}
		}

		/// <summary>
		/// These numbers are what selectionId() returns and what makeSelection(int) accepts;
		/// Undefined marks a request with no payload.
		/// </summary>
		public enum SelectionId {
			Undefined = -1,
			Connect = 0,
			Publish = 1,
			Subscribe = 2,
			Unsubscribe = 3,
			CloseTopic = 4,
			AdminEvent = 5
		}

		// Accessors
		public Object Selection
		{
			// Untyped view of the payload; it is null after reset, and it may also be null after a
			// typed setter was given null.
			get { return d_selection; }
		}

		public Connect Connect
		{
			get {
				// Each typed getter trusts the tag, not the payload's runtime type, and throws
				// SystemException when the tag differs, even if the payload is null.
				if (SelectionId.Connect == this.d_selectionId) {
					return (Connect) d_selection;
				}
				throw new SystemException("Invalid Selection");
			}
			// Setters switch the tag and store the value as given. Setting null leaves a request
			// tagged with a type but holding no payload, and any earlier payload is dropped.
			set {
				this.d_selectionId = SelectionId.Connect;
				this.d_selection = value;
			}
		}
		public Publish Publish
		{
			get {
				if (SelectionId.Publish == this.d_selectionId) {
					return (Publish) d_selection;
				}
				throw new SystemException("Invalid Selection");
			}
			set {
				this.d_selectionId = SelectionId.Publish;
				this.d_selection = value;
			}
		}
		public Subscribe Subscribe
		{
			get {
				if (SelectionId.Subscribe == this.d_selectionId) {
					return (Subscribe) d_selection;
				}
				throw new SystemException("Invalid Selection");
			}
			set {
				this.d_selectionId = SelectionId.Subscribe;
				this.d_selection = value;
			}
		}
		public Unsubscribe Unsubscribe
		{
			get {
				if (SelectionId.Unsubscribe == this.d_selectionId) {
					return (Unsubscribe) d_selection;
				}
				throw new SystemException("Invalid Selection");
			}
			set {
				this.d_selectionId = SelectionId.Unsubscribe;
				this.d_selection = value;
			}
		}
		public CloseTopic CloseTopic
		{
			get {
				if (SelectionId.CloseTopic == this.d_selectionId) {
					return (CloseTopic) d_selection;
				}
				throw new SystemException("Invalid Selection");
			}
			set {
				this.d_selectionId = SelectionId.CloseTopic;
				this.d_selection = value;
			}
		}
		public AdminEvent AdminEvent
		{
			get {
				if (SelectionId.AdminEvent == this.d_selectionId) {
					return (AdminEvent) d_selection;
				}
				throw new SystemException("Invalid Selection");
			}
			set {
				this.d_selectionId = SelectionId.AdminEvent;
				this.d_selection = value;
			}
		}

		// Equality
		public override bool Equals(object o)
		{
			if (!(o is Request)) {
				return false;
			}
			Request rhs = (Request) o;
			// Requests with different tags are never equal, even when both payloads are null.
			if (this.d_selectionId != rhs.d_selectionId) {
				return false;
			}
			if (d_selection != null) {
				// Delegates to the payload's Equals, so the null-field rules of that message type
				// decide, with this side's nulls left unchecked.
				return d_selection.Equals(rhs.d_selection);
			}
			return rhs.d_selection == null;
		}

		// Hash Table
		public override int GetHashCode()
		{
			// An empty request hashes to -1 (Undefined XOR 0); otherwise the tag is XORed with the
			// payload hash, matching Equals, which needs both to agree.
			return (int) d_selectionId ^ (d_selection == null ? 0 : d_selection.GetHashCode());
		}

		// toJsonString
		public string ToJson()
		{
			// Builds {"Type":payload} by sharing one stream between two writers: the StreamWriter
			// emits the braces and the key, and DataContractJsonSerializer writes the payload
			// straight into ms. For a Publish the text is {"Publish":{...}} with the payload's
			// members inside.
			using (MemoryStream ms = new MemoryStream())
			{
				using (StreamWriter sw = new StreamWriter(ms)) {
					sw.Write("{");
					switch (GetSelectionId()) {
						case Request.SelectionId.Connect: {
							sw.Write("\"Connect\":");
							// Flush pushes the buffered "{" and key into ms before the serializer
							// writes. Without it that prefix would stay in the writer's buffer and
							// land after the payload.
							sw.Flush();
							System.Runtime.Serialization.Json.DataContractJsonSerializer serializerConnect =
								new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Connect));
							// Reading through the typed getter re-checks the tag, so the
							// serializer type and the stored payload always agree here.
							serializerConnect.WriteObject(ms, this.Connect);
							break;
						}
						case Request.SelectionId.Subscribe: {
							sw.Write("\"Subscribe\":");
							sw.Flush();
							System.Runtime.Serialization.Json.DataContractJsonSerializer serializerSubscribe =
								new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Subscribe));
							serializerSubscribe.WriteObject(ms, this.Subscribe);
							break;
						}
						case Request.SelectionId.Unsubscribe: {
							sw.Write("\"Unsubscribe\":");
							sw.Flush();
							System.Runtime.Serialization.Json.DataContractJsonSerializer serializerUnsubscribe =
								new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Unsubscribe));
							serializerUnsubscribe.WriteObject(ms, this.Unsubscribe);
							break;
						}
						case Request.SelectionId.Publish: {
							sw.Write("\"Publish\":");
							sw.Flush();
							System.Runtime.Serialization.Json.DataContractJsonSerializer serializerPublish =
								new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Publish));
							serializerPublish.WriteObject(ms, this.Publish);
							break;
						}
						case Request.SelectionId.CloseTopic: {
							sw.Write("\"CloseTopic\":");
							sw.Flush();
							System.Runtime.Serialization.Json.DataContractJsonSerializer serializerCloseTopic =
								new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(CloseTopic));
							serializerCloseTopic.WriteObject(ms, this.CloseTopic);
							break;
						}
						case Request.SelectionId.AdminEvent: {
							sw.Write("\"AdminEvent\":");
							sw.Flush();
							System.Runtime.Serialization.Json.DataContractJsonSerializer serializerAdminEvent =
								new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(AdminEvent));
							serializerAdminEvent.WriteObject(ms, this.AdminEvent);
							break;
						}
						default: {
							// An Undefined request reaches this branch, so ToJson throws
							// NotSupportedException until a payload is chosen.
							throw new System.NotSupportedException(string.Format("Msg type not supported - {0}", d_selectionId));
						}
					}
					// The closing brace stays buffered until sw is disposed at the end of this
					// block; that disposal flushes it and also closes ms.
					sw.Write("}");
				}
				// MemoryStream.ToArray still returns the written bytes after the stream is closed,
				// which is why it can be read after the writer's using block.
				return System.Text.Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		// fromJsonString
		public void FromJson(string jsonString)
		{
			// A null argument throws NullReferenceException here; leading and trailing whitespace
			// is ignored.
			jsonString = jsonString.Trim();
			if (!jsonString.StartsWith("{")) {
				throw new System.IO.InvalidDataException();
			}
			// The key is the text between the first '{' and the next ':', with spaces and quotes
			// stripped. For {"Subscribe":{"Id":"a"}} the key is Subscribe.
			int posBegin = jsonString.IndexOf('{');
			posBegin++;
			// With no ':' after the brace, IndexOf returns -1, the Substring length turns negative
			// and ArgumentOutOfRangeException is thrown.
			int posStartString = jsonString.IndexOf(':', posBegin);
			string fieldName = jsonString.Substring(posBegin, (posStartString - posBegin))
					.Trim()
					.Trim(new char[] {'"'});
			posStartString++;
			// The last '}' is the outer brace, so nested braces in the payload stay intact and
			// vals becomes {"Id":"a"} in the example above; input with no '}' makes the next
			// Substring throw.
			int posEnd = jsonString.LastIndexOf("}");
			string vals = jsonString.Substring(posStartString, (posEnd - posStartString));
				
			// The payload text is re-encoded as UTF-8 bytes because the serializer reads from a
			// stream, not a string.
			MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(vals));
			// Key matching is exact and case-sensitive. An unknown key throws
			// NotSupportedException before any setter runs, so the request keeps its previous
			// payload.
			switch (fieldName)
			{
				case "Connect": {
					System.Runtime.Serialization.Json.DataContractJsonSerializer serializerConnect =
						new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Connect));
					// Assigning through the typed setter updates both the tag and the payload,
					// replacing whatever the request held.
					this.Connect = serializerConnect.ReadObject(ms) as Connect;
					break;
				}
				case "Subscribe": {
					System.Runtime.Serialization.Json.DataContractJsonSerializer serializerSubscribe =
						new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Subscribe));
					this.Subscribe = serializerSubscribe.ReadObject(ms) as Subscribe;
					break;
				}
				case "Unsubscribe": {
					System.Runtime.Serialization.Json.DataContractJsonSerializer serializerUnsubscribe =
						new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Unsubscribe));
					this.Unsubscribe = serializerUnsubscribe.ReadObject(ms) as Unsubscribe;
					break;
				}
				case "Publish": {
					System.Runtime.Serialization.Json.DataContractJsonSerializer serializerPublish =
						new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Publish));
					this.Publish = serializerPublish.ReadObject(ms) as Publish;
					break;
				}
				case "CloseTopic": {
					System.Runtime.Serialization.Json.DataContractJsonSerializer serializerCloseTopic =
						new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(CloseTopic));
					this.CloseTopic = serializerCloseTopic.ReadObject(ms) as CloseTopic;
					break;
				}
				case "AdminEvent": {
					System.Runtime.Serialization.Json.DataContractJsonSerializer serializerAdminEvent =
						new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(AdminEvent));
					this.AdminEvent = serializerAdminEvent.ReadObject(ms) as AdminEvent;
					break;
				}
				default: {
				    throw new System.NotSupportedException("Msg type not supported - " + fieldName);
				}
			}
		}


		// Members
		SelectionId d_selectionId;
		/// <summary>
		/// The payload is held as Object; the getters cast it according to d_selectionId, so the
		/// two must change together, as the setters and makeSelection do.
		/// </summary>
		Object      d_selection;
	}

	// Classes
    public class GenericResponse
    {
		public GenericResponse() { init(); }

        // Accessors
        public int Code
        {
            get { return d_Code; }
            set { d_Code = value; }
        }
        public string Description
        {
            get { return d_Description; }
            set { d_Description = value; }
        }

		// Equality
		public override bool Equals(object o)
		{
			// Code always takes part; Description is compared only when it is non-null on this
			// instance.
			if (o is GenericResponse) {
				GenericResponse rhs = (GenericResponse) o;
				if (d_Code == rhs.d_Code) {
					// Support Equality Test
				}
				else {
					return false;
				}
				if (d_Description != null) {
					if (!d_Description.Equals(rhs.d_Description)) return false;
				}
				return true;
			}
			else return false;
		}

		// Hash Table
		public override int GetHashCode()
		{
			// Code is XORed with the Description hash; with an empty Description, Code 5 hashes to
			// 5 ^ "".GetHashCode().
			return d_Code ^ (d_Description ?? "").GetHashCode();
		}


		// Members
		private void init()
		{
			d_Code = 0;
		    d_Description = "";
		}

		// Members
        private int d_Code;
        private string d_Description;
    }

	// Classes
    public class ConnectResponse
    {
		public ConnectResponse() { init(); }

        // Accessors
        public string Id
        {
            get { return d_Id; }
            set { d_Id = value; }
        }
        public string BrokerId
        {
            get { return d_BrokerId; }
            set { d_BrokerId = value; }
        }

		// Equality
		public override bool Equals(object o)
		{
			if (o is ConnectResponse) {
				ConnectResponse rhs = (ConnectResponse) o;
				// Id and BrokerId are each checked only when non-null on this instance.
				if (d_Id != null) {
					if (!d_Id.Equals(rhs.d_Id)) return false;
				}
				if (d_BrokerId != null) {
					if (!d_BrokerId.Equals(rhs.d_BrokerId)) return false;
				}
				return true;
			}
			else return false;
		}

		// Hash Table
		public override int GetHashCode()
		{
			return (d_Id ?? "").GetHashCode() ^ (d_BrokerId ?? "").GetHashCode();
		}


		// Members
		private void init()
		{
            d_Id = "";
		    d_BrokerId = "";
		}

		// Members
        private string d_Id;
        private string d_BrokerId;
    }

	// Choice Class
	public class Response
	{
		// Constructor
		public Response()
		{
			// Starts empty with tag Undefined, like Request, so a payload must be chosen before
			// the typed getters or ToJson can be used.
			reset();
		}

		// Clone
		public Object Clone()
		{
			// Shallow copy: the clone shares the payload object with the original.
			Response result = new Response();
			result.d_selectionId = this.d_selectionId;
			result.d_selection = this.d_selection;
			return result;
		}

		// Manipulators
		public void reset()
		{
			d_selectionId = SelectionId.Undefined;
			d_selection = null;
		}

		public int selectionId()
		{
			return (int) d_selectionId;
		}

		public SelectionId GetSelectionId()
		{
			return d_selectionId;
		}
	
		/// <summary>
		/// Same contract as Request.makeSelection over the three response kinds: 0 and a new
		/// default payload on success, and -1 with no change otherwise.
		/// </summary>
		public int makeSelection(int selectionId)
		{
			switch ((SelectionId)selectionId)
			{
				case SelectionId.GenericResponse:
				{
					d_selectionId = SelectionId.GenericResponse;
					d_selection = new GenericResponse();
					return 0;
				}
				case SelectionId.ConnectResponse:
				{
					d_selectionId = SelectionId.ConnectResponse;
					d_selection = new ConnectResponse();
					return 0;
				}
				case SelectionId.AdminEvent:
				{
					d_selectionId = SelectionId.AdminEvent;
					d_selection = new AdminEvent();
					return 0;
				}
				default:
					return -1;
			}
		}

		public void makeSelection(SelectionId selectionId)
		{
			int rc = makeSelection((int) selectionId);
			if (rc < 0) {
				throw new ArgumentException("Invalid selectionId");
			}
		}

		/// <summary>
		/// These numbers are separate from Request's: AdminEvent is 2 here but 5 in
		/// Request.SelectionId, so raw ids must not be passed between the two classes.
		/// </summary>
		public enum SelectionId {
			Undefined = -1,
			GenericResponse = 0,
			ConnectResponse = 1,
			AdminEvent = 2
		}

		// Accessors
		public Object Selection
		{
			get { return d_selection; }
		}

		public GenericResponse GenericResponse
		{
			get {
				// Throws SystemException when the tag is anything else, as in Request.
				if (SelectionId.GenericResponse == this.d_selectionId) {
					return (GenericResponse) d_selection;
				}
				throw new SystemException("Invalid Selection");
			}
			set {
				this.d_selectionId = SelectionId.GenericResponse;
				this.d_selection = value;
			}
		}
		public ConnectResponse ConnectResponse
		{
			get {
				if (SelectionId.ConnectResponse == this.d_selectionId) {
					return (ConnectResponse) d_selection;
				}
				throw new SystemException("Invalid Selection");
			}
			set {
				this.d_selectionId = SelectionId.ConnectResponse;
				this.d_selection = value;
			}
		}
		public AdminEvent AdminEvent
		{
			get {
				if (SelectionId.AdminEvent == this.d_selectionId) {
					return (AdminEvent) d_selection;
				}
				throw new SystemException("Invalid Selection");
			}
			set {
				this.d_selectionId = SelectionId.AdminEvent;
				this.d_selection = value;
			}
		}

		// Equality
		public override bool Equals(object o)
		{
			if (!(o is Response)) {
				return false;
			}
			Response rhs = (Response) o;
			// Different tags are never equal; matching tags defer to the payload's Equals, and two
			// null payloads match.
			if (this.d_selectionId != rhs.d_selectionId) {
				return false;
			}
			if (d_selection != null) {
				return d_selection.Equals(rhs.d_selection);
			}
			return rhs.d_selection == null;
		}

		// Hash Table
		public override int GetHashCode()
		{
			return (int) d_selectionId ^ (d_selection == null ? 0 : d_selection.GetHashCode());
		}

		// toJsonString
		public string ToJson()
		{
			using (MemoryStream ms = new MemoryStream())
			{
				// UTF8Encoding(false) writes no byte-order mark, so the returned text starts with
				// '{'.
				using (StreamWriter sw = new StreamWriter(ms, new System.Text.UTF8Encoding(false))) {
					sw.Write("{");
					switch (GetSelectionId()) {
						case Response.SelectionId.GenericResponse: {
							sw.Write("\"GenericResponse\":");
							// Flush before the serializer writes, or the prefix would end up after
							// the payload.
							sw.Flush();
							System.Runtime.Serialization.Json.DataContractJsonSerializer serializerGenericResponse =
								new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(GenericResponse));
							serializerGenericResponse.WriteObject(ms, this.GenericResponse);
							break;
						}
						case Response.SelectionId.ConnectResponse: {
							sw.Write("\"ConnectResponse\":");
							sw.Flush();
							System.Runtime.Serialization.Json.DataContractJsonSerializer serializerConnectResponse =
								new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(ConnectResponse));
							serializerConnectResponse.WriteObject(ms, this.ConnectResponse);
							break;
						}
						case Response.SelectionId.AdminEvent: {
							sw.Write("\"AdminEvent\":");
							sw.Flush();
							System.Runtime.Serialization.Json.DataContractJsonSerializer serializerAdminEvent =
								new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(AdminEvent));
							serializerAdminEvent.WriteObject(ms, this.AdminEvent);
							break;
						}
						default: {
							// Reached by an Undefined response, so an empty Response cannot be
							// serialized.
							throw new System.NotSupportedException(string.Format("Msg type not supported - {0}", d_selectionId));
						}
					}
					sw.Write("}");
				}
				// The bytes are read after disposal of the writer has flushed the closing brace
				// and closed ms.
				return System.Text.Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		// fromJsonString
        public void FromJson(string jsonString)
        {
            // Parses the same one-key envelope as Request.FromJson, with the same failures on null
            // input or a missing ':' or '}'; only the three response keys are accepted.
            jsonString = jsonString.Trim();
            if (!jsonString.StartsWith("{")) {
                throw new System.IO.InvalidDataException();
            }
            int posBegin = jsonString.IndexOf('{');
            posBegin++;
            int posStartString = jsonString.IndexOf(':', posBegin);
            string fieldName = jsonString.Substring(posBegin, (posStartString - posBegin))
                    .Trim()
                    .Trim(new char[] {'"'});
            posStartString++;
            int posEnd = jsonString.LastIndexOf("}");
            string vals = jsonString.Substring(posStartString, (posEnd - posStartString));
                
            // The payload text between the key's ':' and the last '}' is fed to the serializer as
            // UTF-8 bytes.
            MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(vals));
            switch (fieldName)
            {
                case "GenericResponse": {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer serializerGenericResponse =
                        new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(GenericResponse));
                    this.GenericResponse = serializerGenericResponse.ReadObject(ms) as GenericResponse;
                    break;
                }
                case "ConnectResponse": {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer serializerConnectResponse =
                        new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(ConnectResponse));
                    this.ConnectResponse = serializerConnectResponse.ReadObject(ms) as ConnectResponse;
                    break;
                }
                case "AdminEvent": {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer serializerAdminEvent =
                        new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(AdminEvent));
                    this.AdminEvent = serializerAdminEvent.ReadObject(ms) as AdminEvent;
                    break;
                }
                default: {
                    // An unknown key throws before any setter runs, so the response keeps its
                    // previous payload.
                    throw new System.NotSupportedException("Msg type not supported - " + fieldName);
                }
            }
        }


		// Members
		SelectionId d_selectionId;
		Object      d_selection;
	}
}
