using System;
using System.Web.UI.WebControls;

using JalveVex.WebControls.Resources;

namespace JalveVex.WebControls
{
    /// <summary>
    /// A Style with white space, a background image and padding, kept in its view state beside
    /// Style's own properties.
    /// </summary>
    public class FlyStyle : Style, IFlyStateManager
    {
        private const string _whiteSpace = "WhiteSpace";
        private const string _backgroundImage = "BackgroundImage";
        private const string _padding = "Padding";
        private static readonly string[] _keys = { _whiteSpace, _backgroundImage, _padding };

        public FlyStyle()
        {
        }

        /// <summary>
        /// A style whose BackgroundImage may name a built-in image of the given category.
        /// </summary>
        internal FlyStyle(ResourceCategory imageCategory)
        {
            ImageCategory = imageCategory;
        }

        internal ResourceCategory? ImageCategory { get; }

        public string WhiteSpace
        {
            get { return (string) ViewState[_whiteSpace] ?? string.Empty; }
            set { ViewState[_whiteSpace] = value; }
        }

        /// <summary>
        /// A URL or the name of a built-in image.
        /// </summary>
        public string BackgroundImage
        {
            get { return (string) ViewState[_backgroundImage] ?? string.Empty; }
            set { ViewState[_backgroundImage] = value; }
        }

        public FlyTreeNodePadding Padding
        {
            get { return (FlyTreeNodePadding) (ViewState[_padding] ?? new FlyTreeNodePadding()); }
            set { ViewState[_padding] = value; }
        }

        public override bool IsEmpty
        {
            get { return base.IsEmpty && !Array.Exists(_keys, IsSet); }
        }

        public override void CopyFrom(Style s)
        {
            base.CopyFrom(s);
            TakeValues(s as FlyStyle, true);
        }

        public override void MergeWith(Style s)
        {
            base.MergeWith(s);
            TakeValues(s as FlyStyle, false);
        }

        public override void Reset()
        {
            base.Reset();
            foreach (string key in _keys)
                ViewState.Remove(key);
        }

        /// <summary>
        /// Takes this class's own values that are set on the given style: all of them, or with
        /// overwrite false only those unset here, as Style's CopyFrom and MergeWith do.
        /// </summary>
        private void TakeValues(FlyStyle style, bool overwrite)
        {
            if (style == null)
                return;
            foreach (string key in _keys)
            {
                if (style.IsSet(key) && (overwrite || !IsSet(key)))
                    ViewState[key] = style.ViewState[key];
            }
        }

        private bool IsSet(string key)
        {
            return ViewState[key] != null;
        }
    }
}
