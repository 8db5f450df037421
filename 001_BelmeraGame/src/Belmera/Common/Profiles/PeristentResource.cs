/*
 * Pairs a name, fixed at construction, with a float count that callers may overwrite through
 * Count; the class is marked Serializable so both fields travel with it.
 */
using System;

namespace Belmera.Common.Profiles
{
    /// <summary>
    /// Named count kept in a profile.
    /// </summary>
    [Serializable]
    public class PeristentResource
    {
        private string _name;
        private float _count;

        public PeristentResource(string name, float count)
        {
            _name = name;
            _count = count;
        }

        public string Name
        {
            get { return _name; }
        }

        public float Count
        {
            get { return _count; }
            set { _count = value; }
        }
    }
}
