using System;
using System.Collections;
using System.Collections.Specialized;

namespace Talrotro.SmartClient.Util
{
    /// <summary>
    /// An IDictionary view of a NameValueCollection, such as ConfigurationManager.AppSettings. It
    /// reads and writes the collection itself; a missing name reads as null.
    /// </summary>
    public class NameValueDictionaryAdaptor : IDictionary
    {
        private readonly NameValueCollection _collection;

        public NameValueDictionaryAdaptor(NameValueCollection collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            _collection = collection;
        }

        public object this[object key]
        {
            get { return _collection[(string)key]; }
            // A key or value that is not a string throws InvalidCastException.
            set { _collection[(string)key] = (string)value; }
        }

        public ICollection Keys
        {
            get { return _collection.AllKeys; }
        }

        public ICollection Values
        {
            get
            {
                string[] values = new string[_collection.Count];
                for (int i = 0; i < values.Length; i++)
                {
                    // Values are read by index, so a name with several values gives them
                    // comma-joined, as the collection returns them.
                    values[i] = _collection[i];
                }
                return values;
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public int Count
        {
            get { return _collection.Count; }
        }

        public object SyncRoot
        {
            get { return ((ICollection)_collection).SyncRoot; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public bool Contains(object key)
        {
            // A name whose value is null counts as absent.
            return _collection[(string)key] != null;
        }

        public void Add(object key, object value)
        {
            // On an existing name, NameValueCollection.Add appends another value instead of
            // throwing as Hashtable.Add would.
            _collection.Add((string)key, (string)value);
        }

        public void Clear()
        {
            _collection.Clear();
        }

        public void Remove(object key)
        {
            _collection.Remove((string)key);
        }

        public void CopyTo(Array array, int index)
        {
            foreach (DictionaryEntry entry in this)
            {
                // The items stored are DictionaryEntry values, so the array's element type must
                // accept them.
                array.SetValue(entry, index++);
            }
        }

        public IDictionaryEnumerator GetEnumerator()
        {
            // The enumerator walks a copy, so writes made during enumeration are not seen and do
            // not break it.
            Hashtable snapshot = new Hashtable(_collection.Count);
            foreach (string key in _collection.AllKeys)
            {
                snapshot[key] = _collection[key];
            }
            return snapshot.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
