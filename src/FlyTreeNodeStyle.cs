/*
 * Groups a tree node's look into three FlyStyle objects: a content style for the node itself, a
 * row style for the wide row with its indent and plus/minus images, and a table style that holds
 * only the row height. Public properties store nothing themselves and forward to one of these
 * inner styles. View state from this object's own StateBag and the three styles is saved, loaded
 * and tracked together as a four-slot array in a fixed order. CopyFrom, MergeWith and GetMerged
 * combine node styles layer by layer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

using JalveVex.WebControls.Resources;
using JalveVex.WebControls.Design;
using JalveVex.WebControls.TypeConverters;

using Image = System.Web.UI.WebControls.Image;

namespace JalveVex.WebControls
{
    [TypeConverter(typeof(FlyTreeNodeStyleConverter))]
    public class FlyTreeNodeStyle : IFlyStateManager, IStateManager
    {
        /// <summary>
        /// These three strings are the only WhiteSpace values the Wrap property understands:
        /// "nowrap" maps to false, "normal" to true, and the empty string to null.
        /// </summary>
        private const string _wrapFalse = "nowrap";
        private const string _wrapNull = "";
        private const string _wrapTrue = "normal";

        /// <summary>
        /// Node content settings go here: colors, borders, CSS class, font, padding and
        /// white-space.
        /// </summary>
        private readonly FlyStyle _contentStyle;
        private readonly FlyStyle _rowStyle;
        /// <summary>
        /// Only RowHeight uses this style, stored as its Height.
        /// </summary>
        private readonly FlyStyle _tableStyle;
        /// <summary>
        /// Kept beside the three styles and saved as the first slot of the view-state array.
        /// </summary>
        private readonly StateBag _viewState;

        internal FlyTreeNodeStyle()
        {
            _viewState = new StateBag();
            // Only the row style is built with a ResourceCategory argument; the other two use the
            // parameterless constructor.
            _rowStyle = new FlyStyle(ResourceCategory.row_background);
            _tableStyle = new FlyStyle();
            _contentStyle = new FlyStyle();
        }

        [NotifyParentProperty(true)]
        [Description("Background color of the node.")]
        [DefaultValue(typeof (Color), "")]
        [TypeConverter(typeof (WebColorConverter))]
        public Color BackColor
        {
            get { return _contentStyle.BackColor; }
            set { _contentStyle.BackColor = value; }
        }

        [DefaultValue(typeof (Color), "")]
        [Description("Border color of node.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof (WebColorConverter))]
        public Color BorderColor
        {
            get { return _contentStyle.BorderColor; }
            set { _contentStyle.BorderColor = value; }
        }

        [DefaultValue(BorderStyle.NotSet)]
        [Description("Node border style.")]
        [NotifyParentProperty(true)]
        public BorderStyle BorderStyle
        {
            get { return _contentStyle.BorderStyle; }
            set { _contentStyle.BorderStyle = value; }
        }

        /// <summary>
        /// Follows the component-model ShouldSerialize convention, so the designer skips
        /// BorderStyle while it is NotSet.
        /// </summary>
        private bool ShouldSerializeBorderStyle()
        {
            return !BorderStyle.NotSet.Equals(BorderStyle);
        }

        [DefaultValue(typeof(Unit), "")]
        [Description("Node border width.")]
        [NotifyParentProperty(true)]
        public Unit BorderWidth
        {
            get { return _contentStyle.BorderWidth; }
            set { _contentStyle.BorderWidth = value; }
        }

        [DefaultValue("")]
        [Description("Cascading style sheet (CSS) class name that should be used by the node.")]
        [NotifyParentProperty(true)]
        public string CssClass
        {
            get { return _contentStyle.CssClass; }
            set { _contentStyle.CssClass = value; }
        }

        [Description("Font properties associated with the node.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public FontInfo Font
        {
            // Has no setter; Content serialization makes the designer persist the font's
            // sub-properties instead of replacing the object.
            get { return _contentStyle.Font; }
        }

        [DefaultValue(typeof (Color), "")]
        [Description("Foreground color (the color of the text) of the node.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof (WebColorConverter))]
        public Color ForeColor
        {
            get { return _contentStyle.ForeColor; }
            set { _contentStyle.ForeColor = value; }
        }

        [Description("Node padding attributes.")]
        [NotifyParentProperty(true)]
        public FlyTreeNodePadding Padding
        {
            get { return _contentStyle.Padding; }
            set { _contentStyle.Padding = value; }
        }

        [DefaultValue(typeof (Unit), "")]
        [Description("Height of the node rectangle.")]
        [NotifyParentProperty(true)]
        public Unit RowHeight
        {
            // Sets the table style's Height, not the row style's, so it sizes the node table
            // rather than the row.
            get { return _tableStyle.Height; }
            set { _tableStyle.Height = value; }
        }

        [DefaultValue(null)]
        [Description("Wrap node content.")]
        [NotifyParentProperty(true)]
        public bool? Wrap
        {
            get
            {
                // For example, WhiteSpace "nowrap" reads back as false. Any other string throws,
                // so the content style's WhiteSpace must hold only one of the three constants.
                switch (_contentStyle.WhiteSpace)
                {
                    case _wrapFalse:
                        return false;
                    case _wrapTrue:
                        return true;
                    case _wrapNull:
                        return null;
                    default:
                        throw new FlyInternalException(FlyMessage.K00006127);
                }
            }
            set
            {
                // Null stores the empty string, false stores "nowrap" and true stores "normal", so
                // a value set here always reads back unchanged.
                if (value == null)
                    _contentStyle.WhiteSpace = _wrapNull;
                else if (!(bool)value)
                    _contentStyle.WhiteSpace = _wrapFalse;
                else if ((bool)value)
                    _contentStyle.WhiteSpace = _wrapTrue;
                else
                    throw new FlyInternalException(FlyMessage.K00006128);
            }
        }

        [DefaultValue(typeof (Color), "")]
        [Description("Background color for the wide node row including indent images and node plus/minus images.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof (WebColorConverter))]
        public Color RowBackColor
        {
            get { return _rowStyle.BackColor; }
            set { _rowStyle.BackColor = value; }
        }

        [DefaultValue("")]
        [Description("Cascading style sheet (CSS) class name for the wide node row.")]
        [NotifyParentProperty(true)]
        public string RowCssClass
        {
            get { return _rowStyle.CssClass; }
            set { _rowStyle.CssClass = value; }
        }

        [DefaultValue("")]
        [Description("Background image URL for the node row")]
        [Editor(typeof (StyleImageUrlEditor), typeof (System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof (RowBackgroundImageUrlConverter))]
        public string RowBackgroundImage
        {
            get { return _rowStyle.BackgroundImage; }
            set { _rowStyle.BackgroundImage = value; }
        }

        /// <summary>
        /// Lets the designer skip Padding when it is empty.
        /// </summary>
        private bool ShouldSerializePadding()
        {
            return !Padding.IsEmpty;
        }

        /// <summary>
        /// Gives rendering code the live inner instance, so any change made through it changes this
        /// node style.
        /// </summary>
        internal FlyStyle ContentStyle
        {
            get { return _contentStyle; }
        }

        internal FlyStyle RowStyle
        {
            get { return _rowStyle; }
        }

        internal FlyStyle TableStyle
        {
            get { return _tableStyle; }
        }

        protected StateBag ViewState
        {
            get { return _viewState; }
        }

        #region IFlyStateManager Members

        /// <summary>
        /// Marks its own bag and each inner style dirty, so the next SaveViewState includes their
        /// values even if they have not changed since tracking began.
        /// </summary>
        void IFlyStateManager.SetDirty()
        {
            ViewState.SetDirty(true);
            _contentStyle.SetDirty();
            _rowStyle.SetDirty();
            _tableStyle.SetDirty();
        }

        #endregion

        #region IStateManager Members

        bool IStateManager.IsTrackingViewState
        {
            get { return ((IStateManager) ViewState).IsTrackingViewState; }
        }

        /// <summary>
        /// Expects the array from SaveViewState with the same order: own bag, content, row, table.
        /// A null state means nothing was saved and leaves current values as they are.
        /// </summary>
        void IStateManager.LoadViewState(object state)
        {
            if (state != null)
            {
                var savedState = (object[]) state;
                ((IStateManager) ViewState).LoadViewState(savedState[0]);
                ((IStateManager) _contentStyle).LoadViewState(savedState[1]);
                ((IStateManager) _rowStyle).LoadViewState(savedState[2]);
                ((IStateManager) _tableStyle).LoadViewState(savedState[3]);
            }
        }

        object IStateManager.SaveViewState()
        {
            var states = new[]
                             {
                                 ((IStateManager) ViewState).SaveViewState(),
                                 ((IStateManager) _contentStyle).SaveViewState(),
                                 ((IStateManager) _rowStyle).SaveViewState(),
                                 ((IStateManager) _tableStyle).SaveViewState()
                             };
            // Returns null when all four slots are null, so an unchanged style adds nothing to
            // view state; LoadViewState treats that null as no-op.
            return states[0] == null
                   && states[1] == null
                   && states[2] == null
                   && states[3] == null
                       ? null
                       : states;
        }

        /// <summary>
        /// Each part must be tracking before later changes count as dirty and get saved.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            ((IStateManager) ViewState).TrackViewState();
            ((IStateManager) _contentStyle).TrackViewState();
            ((IStateManager) _rowStyle).TrackViewState();
            ((IStateManager) _tableStyle).TrackViewState();
        }

        #endregion

        /// <summary>
        /// Copies layer by layer through FlyStyle.CopyFrom; this object's own ViewState bag is not
        /// copied. A null style throws NullReferenceException when its fields are read.
        /// </summary>
        public virtual void CopyFrom(FlyTreeNodeStyle style)
        {
            _contentStyle.CopyFrom(style._contentStyle);
            _rowStyle.CopyFrom(style._rowStyle);
            _tableStyle.CopyFrom(style._tableStyle);
        }

        /// <summary>
        /// Each layer is merged only with the matching layer of the other style, so content
        /// settings never spill into the row or table styles.
        /// </summary>
        public virtual void MergeWith(FlyTreeNodeStyle style)
        {
            _contentStyle.MergeWith(style._contentStyle);
            _rowStyle.MergeWith(style._rowStyle);
            _tableStyle.MergeWith(style._tableStyle);
        }

        /// <summary>
        /// Resets the three inner styles, then empties this object's own bag.
        /// </summary>
        public virtual void Reset()
        {
            _contentStyle.Reset();
            _rowStyle.Reset();
            _tableStyle.Reset();
            ViewState.Clear();
        }

        /// <summary>
        /// Builds a fresh T, copies initialStyle into it, then merges each further style in turn.
        /// For example, GetMerged&lt;FlyTreeNodeStyle&gt;(a, b, c) copies a, merges b, then c; an
        /// empty styles array returns just a copy of a.
        /// </summary>
        internal static T GetMerged<T>(FlyTreeNodeStyle initialStyle,
                                       params FlyTreeNodeStyle[] styles) where T : FlyTreeNodeStyle
        {
            // Passing true lets Activator use a non-public parameterless constructor such as the
            // internal one here; T must have one.
            var style = (T) Activator.CreateInstance(typeof (T), true);
            style.CopyFrom(initialStyle);
            foreach (FlyTreeNodeStyle s in styles)
                style.MergeWith(s);
            return style;
        }
    }
}
