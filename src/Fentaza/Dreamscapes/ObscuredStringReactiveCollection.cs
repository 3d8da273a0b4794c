/*
 * Converts between plain strings and a reactive list of masked strings, both when loading and when
 * saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UniRx;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// A reactive list of obscured strings; saves go through ToStringList or ToStringHashSet.
    /// </summary>
    [Serializable]
    public class ObscuredStringReactiveCollection : ReactiveCollection<ObscuredString>
    {
        public ObscuredStringReactiveCollection()
        {
        }

        /// <summary>
        /// A null list gives an empty collection rather than an exception, so missing saved data
        /// loads as empty.
        /// </summary>
        public ObscuredStringReactiveCollection(List<string> list)
            : base(list == null ? new List<ObscuredString>() : list.Select(s => (ObscuredString)s).ToList())
        {
        }

        /// <summary>
        /// A null set also gives an empty collection; the set's iteration order decides the item
        /// order.
        /// </summary>
        public ObscuredStringReactiveCollection(HashSet<string> set)
            : base(set == null ? new List<ObscuredString>() : set.Select(s => (ObscuredString)s).ToList())
        {
        }

        public List<string> ToStringList()
        {
            return this.Select(s => (string)s).ToList();
        }

        public string[] ToStringArray()
        {
            return this.Select(s => (string)s).ToArray();
        }

        public HashSet<string> ToStringHashSet()
        {
            // Duplicate strings collapse here, so ["a","a"] comes back as a one-item set.
            return new HashSet<string>(this.Select(s => (string)s));
        }
    }
}
