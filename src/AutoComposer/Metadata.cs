/*
 * A string-keyed bag of values handed to views through UpdateData. Because it has Add and
 * implements IEnumerable, it can be built with collection-initializer syntax such as { {
 * "checked", "true" } }.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

namespace AutoComposer
{
    public class Metadata : IEnumerable
    {
        private Dictionary<string, object> pair_ = new Dictionary<string, object>();

        public object this[string key]
        {
            get
            {
                // A missing key throws KeyNotFoundException, so ContainsKey must be checked first
                // when a key may be absent.
                return pair_[key];
            }
        }
        /// <summary>
        /// A repeated key keeps the first value and only logs an error.
        /// </summary>
        public void Add(string key, object value)
        {
            if (pair_.ContainsKey(key) == false)
            {
                pair_.Add(key, value);
            }
            else
            {
                Debug.LogError("Same key : " + key);
            }
        }

        public bool ContainsKey(string key)
        {
            return pair_.ContainsKey(key);
        }

        public IEnumerator GetEnumerator()
        {
            return pair_.GetEnumerator();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("KEY \t\t VALUE");

            foreach (var pair in pair_)
            {
                // Every value must be non-null, since ToString is called on each one.
                sb.AppendLine(pair.Key + " \t\t " + pair.Value.ToString());
            }

            return sb.ToString();
        }

    }
}
