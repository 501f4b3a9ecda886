/*
 * An immutable padding value with one Unit per side. The constructor sets each side once, and the
 * properties only read them back. Because the struct is Serializable, FlyStyle can store it in
 * view state as a whole.
 */
using System;
using System.Web.UI.WebControls;

namespace JalveVex.WebControls
{
    /// <summary>
    /// A node's padding, one Unit a side. Serializable, so it can be kept in view state.
    /// </summary>
    [Serializable]
    public struct FlyTreeNodePadding
    {
        private readonly Unit _left;
        private readonly Unit _top;
        private readonly Unit _right;
        private readonly Unit _bottom;

        public FlyTreeNodePadding(Unit left, Unit top, Unit right, Unit bottom)
        {
            _left = left;
            _top = top;
            _right = right;
            _bottom = bottom;
        }

        public Unit Left
        {
            get { return _left; }
        }

        public Unit Top
        {
            get { return _top; }
        }

        public Unit Right
        {
            get { return _right; }
        }

        public Unit Bottom
        {
            get { return _bottom; }
        }

        /// <summary>
        /// Only true when all four sides are empty. The default struct, which FlyStyle.Padding
        /// returns when nothing is stored, counts as empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return _left.IsEmpty && _top.IsEmpty && _right.IsEmpty && _bottom.IsEmpty; }
        }
    }
}
