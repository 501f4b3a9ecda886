/*
 * Keeps FlyStyle objects both grouped under a string key and in one flat list in insertion order;
 * Add writes to both views, the indexer and Groups read the grouped one, and FindAll and
 * enumeration read the flat one.
 */
using System.Collections.Generic;
using System.Web.UI;

namespace JalveVex.WebControls
{
    internal class FlyStyleRegistrationCollection: IEnumerable<FlyStyle>
    {
        readonly Dictionary<string, List<FlyStyle>> _dict = new Dictionary<string, List<FlyStyle>>();
        readonly List<FlyStyle> _plainList = new List<FlyStyle>();
        readonly Control _control;

        public FlyStyleRegistrationCollection(Control control)
        {
            _control = control;
        }

        public FlyStyle[] this[string group]
        {
            // An unknown group throws KeyNotFoundException; the result is a new array, so changing
            // it leaves the stored group untouched.
            get { return this._dict[group].ToArray(); }
        }

        public string[] Groups
        {
            get { return new List<string>(this._dict.Keys).ToArray(); }
        }

        public void Add(string group, params FlyStyle[] styles)
        {
            // Adding the same style twice keeps both copies, in the group and in the flat list.
            if (!this._dict.ContainsKey(group))
                this._dict.Add(group, new List<FlyStyle>());

            foreach (FlyStyle fs in styles)
                this._dict[group].Add(fs);
            // The flat list keeps order across groups, so Add("a", x), Add("b", y), Add("a", z)
            // enumerates x, y, z.
            this._plainList.AddRange(styles);
        }

        public List<FlyStyle> FindAll(System.Predicate<FlyStyle> match)
        {
            return _plainList.FindAll(match);
        }
        #region IEnumerable<FlyStyle> Members
        public IEnumerator<FlyStyle> GetEnumerator()
        {
            return _plainList.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)_plainList).GetEnumerator();
        }
        #endregion
    }
}
