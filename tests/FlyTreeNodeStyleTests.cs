/*
 * Checks FlyTreeNodeStyle and FlyStyleRegistrationCollection. Styled sets one value for every
 * property and AssertStyled reads them all back, so a single helper pair covers the view-state
 * round trip, CopyFrom and MergeWith. Wrap is shown to be a view of ContentStyle.WhiteSpace.
 * Merges are checked to keep values already set over incoming ones, and GetMerged to leave its
 * inputs untouched. The registration tests cover named groups kept in addition order, with copies
 * handed out per group.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Xunit;

namespace JalveVex.WebControls.Tests
{
    public class FlyTreeNodeStyleTests
    {
        /// <summary>
        /// Each side is different, so an exchange of two sides would fail the equality checks.
        /// </summary>
        static readonly FlyTreeNodePadding Padding = new FlyTreeNodePadding(Unit.Pixel(1), Unit.Pixel(2), Unit.Pixel(3), Unit.Pixel(4));

        /// <summary>
        /// Returns the same instance, so it can be used inline in a call.
        /// </summary>
        static FlyTreeNodeStyle Styled(FlyTreeNodeStyle style)
        {
            style.BackColor = Color.Red;
            style.BorderColor = Color.Blue;
            style.BorderStyle = BorderStyle.Dashed;
            style.BorderWidth = Unit.Pixel(2);
            style.CssClass = "node";
            style.Font.Bold = true;
            style.ForeColor = Color.Green;
            style.Padding = Padding;
            style.RowHeight = Unit.Pixel(20);
            style.Wrap = false;
            style.RowBackColor = Color.Yellow;
            style.RowCssClass = "row";
            style.RowBackgroundImage = "row.png";
            return style;
        }

        static void AssertStyled(FlyTreeNodeStyle style)
        {
            Assert.Equal(new object[]
            {
                Color.Red, Color.Blue, BorderStyle.Dashed, Unit.Pixel(2), "node", true, Color.Green, Padding,
                Unit.Pixel(20), false, Color.Yellow, "row", "row.png"
            }, new object[]
            {
                style.BackColor, style.BorderColor, style.BorderStyle, style.BorderWidth, style.CssClass,
                style.Font.Bold, style.ForeColor, style.Padding, style.RowHeight, style.Wrap, style.RowBackColor, style.RowCssClass,
                style.RowBackgroundImage
            });
        }

        [Fact]
        public void EveryPartSurvivesViewState()
        {
            // Tracking starts before the values are set, so SaveViewState includes them.
            var style = new FlyTreeNodeStyle();
            ((IStateManager) style).TrackViewState();
            Styled(style);

            var loaded = new FlyTreeNodeStyle();
            ((IStateManager) loaded).LoadViewState(ViewStateText.RoundTrip(((IStateManager) style).SaveViewState()));

            AssertStyled(loaded);
        }

        [Fact]
        public void WrapMapsWhiteSpaceAndRejectsAForeignValue()
        {
            var style = new FlyTreeNodeStyle();
            // Wrap is null until set. true maps to "normal", false to "nowrap", and null clears it
            // again.
            Assert.Null(style.Wrap);
            style.Wrap = true;
            Assert.Equal("normal", style.ContentStyle.WhiteSpace);
            Assert.True(style.Wrap);
            style.Wrap = false;
            Assert.Equal("nowrap", style.ContentStyle.WhiteSpace);
            style.Wrap = null;
            Assert.Null(style.Wrap);

            style.ContentStyle.WhiteSpace = "pre";
            // A WhiteSpace that is neither value makes the Wrap getter throw with message key
            // K00006127. Setting it does not throw.
            Assert.Equal("K00006127", Assert.Throws<FlyInternalException>(() => style.Wrap).Message);
        }

        [Fact]
        public void CopyMergeAndResetCarryAllThreeParts()
        {
            var copy = new FlyTreeNodeStyle();
            copy.CopyFrom(Styled(new FlyTreeNodeStyle()));
            AssertStyled(copy);

            var merged = new FlyTreeNodeStyle { CssClass = "own", RowBackgroundImage = "own.png", Wrap = true };
            merged.MergeWith(Styled(new FlyTreeNodeStyle()));
            // MergeWith keeps the three values already set ("own", "own.png", true) and takes only
            // the unset ones from the styled source.
            Assert.Equal(new object[] { "own", "own.png", true, Padding, Unit.Pixel(20), "row" },
                new object[] { merged.CssClass, merged.RowBackgroundImage, merged.Wrap, merged.Padding, merged.RowHeight, merged.RowCssClass });

            copy.Reset();
            // After Reset nothing is left to save, and every property reads back its default.
            Assert.Null(((IStateManager) copy).SaveViewState());
            Assert.True(copy.Padding.IsEmpty);
            Assert.Equal(new object[] { "", "", null, Unit.Empty, Color.Empty },
                new object[] { copy.CssClass, copy.RowBackgroundImage, copy.Wrap, copy.RowHeight, copy.RowBackColor });
        }

        [Fact]
        public void GetMergedCopiesTheFirstAndLetsEarlierValuesWin()
        {
            var first = new FlyTreeNodeStyle { Wrap = true };
            var second = new FlyTreeNodeStyle { Wrap = false, RowHeight = Unit.Pixel(5), Padding = Padding };
            FlyTreeNodeStyle third = Styled(new FlyTreeNodeStyle());

            var merged = FlyTreeNodeStyle.GetMerged<FlyTreeNodeStyle>(first, second, third);

            // Earlier styles win. Wrap true comes from first over second's false, and RowHeight
            // 5px comes from second over third's 20px. Only properties unset in both earlier
            // styles come from third.
            Assert.Equal(new object[] { true, Unit.Pixel(5), Padding, "row.png", "node" },
                new object[] { merged.Wrap, merged.RowHeight, merged.Padding, merged.RowBackgroundImage, merged.CssClass });
            // first is unchanged, so GetMerged merges into a copy of it, not into first itself.
            Assert.Equal(Unit.Empty, first.RowHeight);
        }
    }

    public class FlyStyleRegistrationCollectionTests
    {
        [Fact]
        public void StylesAreKeptInGroupsAndInOrderOfAddition()
        {
            FlyStyle a = new FlyStyle { CssClass = "a" }, b = new FlyStyle(), c = new FlyStyle { CssClass = "c" };
            var registrations = new FlyStyleRegistrationCollection(null);
            registrations.Add("nodes", a, b);
            registrations.Add("rows", c);

            // Groups are listed in the order they were first added.
            Assert.Equal(new[] { "nodes", "rows" }, registrations.Groups);
            Assert.Equal(new[] { a, b }, registrations["nodes"]);
            // FindAll searches all groups in addition order. b has no CssClass, so it reads as ""
            // and is skipped.
            Assert.Equal(new[] { a, c }, registrations.FindAll(s => s.CssClass != ""));
            Assert.Equal(new[] { a, b, c }, registrations.ToList());
        }

        [Fact]
        public void AGroupIsACopyAndAnUnknownGroupThrows()
        {
            var registrations = new FlyStyleRegistrationCollection(null);
            registrations.Add("nodes", new FlyStyle());
            registrations["nodes"][0] = null;

            // Changing the list the indexer returned leaves the stored group intact, because each
            // read returns a copy.
            Assert.NotNull(registrations["nodes"][0]);
            Assert.Throws<KeyNotFoundException>(() => registrations["rows"]);
        }
    }
}
