using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Belmera.Utils.Tags
{
    /// <summary>
    /// Set of string tags set in the inspector. Two collections are equal when they hold the same
    /// tags, in any order.
    /// </summary>
    [Serializable]
    public class TagCollection : IEnumerable<string>
    {
        [SerializeField] private List<string> _tags = new List<string>();

        /// <summary>
        /// Whether every given tag is in the collection; true for no tags.
        /// </summary>
        public bool Contains(IEnumerable<string> tags)
        {
            return tags.All(_tags.Contains);
        }

        public IEnumerator<string> GetEnumerator()
        {
            return _tags.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override bool Equals(object obj)
        {
            var other = obj as TagCollection;
            return other != null && new HashSet<string>(_tags).SetEquals(other._tags);
        }

        public override int GetHashCode()
        {
            return _tags.Distinct().Aggregate(0, (hash, tag) => hash ^ tag.GetHashCode());
        }
    }
}
