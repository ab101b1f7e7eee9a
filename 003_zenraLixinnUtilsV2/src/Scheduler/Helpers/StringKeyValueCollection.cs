using System;
using System.Collections;
using System.Collections.Generic;

namespace ZenraLix.Scheduler.Helpers
{
    /// <summary>
    /// Job data of a trigger. Values are kept as strings; a value set through the indexer is
    /// stored as its text in the current culture.
    /// </summary>
    public class StringKeyValueCollection : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> items = new Dictionary<string, string>();

        public int Count
        {
            get { return items.Count; }
        }

        public object this[string key]
        {
            get { return items[key]; }
            set { items[key] = Convert.ToString(value); }
        }

        public void Add(string key, string value)
        {
            items.Add(key, value);
        }

        public int GetInt(string key)
        {
            return Convert.ToInt32(items[key]);
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
