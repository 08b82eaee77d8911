using System;
using System.Collections;

namespace Talrotro.SmartClient.Util
{
    public static class ListMerger
    {
        /// <summary>
        /// Copies both lists into a new case-insensitive dictionary; a key of the second list
        /// replaces the same key of the first. The second list may be null.
        /// </summary>
        public static IDictionary Merge(IDictionary first, IDictionary second)
        {
            Hashtable merged = new Hashtable(StringComparer.OrdinalIgnoreCase);
            foreach (IDictionary list in new[] { first, second })
            {
                if (list == null)
                {
                    continue;
                }
                foreach (DictionaryEntry entry in list)
                {
                    merged[entry.Key] = entry.Value;
                }
            }
            return merged;
        }
    }
}
