/*
 * Checks FlyStatefulCollection through a StyleCollection that logs each hook call. Changes made
 * while tracking, and state set on the items, must survive a LosFormatter round trip into a
 * collection rebuilt with the declared items. Hooks must run before each change. Untracked changes
 * save nothing until SetDirty marks the whole collection. An unrecognized entry in loaded state
 * must throw.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Xunit;

namespace JalveVex.WebControls.Tests
{
    public class FlyStatefulCollectionTests
    {
        class StyleCollection : FlyStatefulCollection<FlyStyle>
        {
            public readonly List<string> Calls = new List<string>();

            /// <summary>
            /// Each entry records the index and Count at call time, which shows whether the hook
            /// ran before or after the change.
            /// </summary>
            protected override void OnInsert(int index, FlyStyle value) { Calls.Add("insert " + index + " count " + Count); }
            protected override void OnRemove(int index, FlyStyle value) { Calls.Add("remove " + IndexOf(value) + " count " + Count); }
            protected override void OnClear() { Calls.Add("clear count " + Count); }
            protected override void OnSet(int index, FlyStyle value) { Calls.Add("set " + index + " had " + this[index].CssClass); }
        }

        static FlyStyle Style(string cssClass)
        {
            return new FlyStyle { CssClass = cssClass };
        }

        // As a page does: the declared items are made again, untracked, before the state loads.
        static StyleCollection Declared()
        {
            var collection = new StyleCollection { Style("x"), Style("y") };
            ((IStateManager) collection).TrackViewState();
            return collection;
        }

        static StyleCollection RoundTrip(StyleCollection saved, StyleCollection loaded)
        {
            ((IStateManager) loaded).LoadViewState(ViewStateText.RoundTrip(((IStateManager) saved).SaveViewState()));
            return loaded;
        }

        [Fact]
        public void TrackedChangesAndItemStateSurviveViewState()
        {
            StyleCollection collection = Declared();
            collection[1].BackColor = System.Drawing.Color.Red;
            collection.Add(Style("a"));
            collection.Insert(0, Style("b"));
            // The list is b,x,y,a here, so this removes x, leaving b,y,a.
            collection.Remove(collection[1]);

            StyleCollection loaded = RoundTrip(collection, Declared());

            // The loaded collection starts as x,y and must end as b,y,a, with the red BackColor
            // still on y.
            Assert.Equal(new[] { "b", "y", "a" }, loaded.Select(s => s.CssClass));
            Assert.Equal(System.Drawing.Color.Red, loaded[1].BackColor);

            // After the round trip the result holds only c, not x,y,c, so the clear itself is
            // replayed on load.
            loaded.Clear();
            loaded.Add(Style("c"));
            Assert.Equal(new[] { "c" }, RoundTrip(loaded, Declared()).Select(s => s.CssClass));
        }

        [Fact]
        public void HooksRunBeforeEachChange()
        {
            var collection = new StyleCollection();
            collection.Add(Style("a"));
            collection.Insert(0, Style("b"));
            collection[1] = Style("c");
            collection.Remove(collection[0]);
            collection.RemoveAt(0);
            collection.Add(Style("d"));
            collection.Clear();

            // Trace: Add a on an empty list, then Insert b before it (count 1). Replace a with c
            // at index 1, then remove b while it is still present (count 2). RemoveAt the last
            // item, then Add d and Clear while d is still there.
            Assert.Equal(new[]
            {
                "insert 0 count 0", "insert 0 count 1", "set 1 had a", "remove 0 count 2",
                "remove 0 count 1", "insert 0 count 0", "clear count 1"
            }, collection.Calls);
        }

        [Fact]
        public void UntrackedChangesAreSavedOnlyOnceMarkedDirty()
        {
            var collection = new StyleCollection { Style("a") };
            collection.RemoveAt(0);
            collection.Add(Style("b"));
            // The changes were made before tracking, so there is nothing to save.
            Assert.Null(((IStateManager) collection).SaveViewState());

            ((IStateManager) collection).TrackViewState();
            Assert.Null(((IStateManager) collection).SaveViewState());

            ((IFlyStateManager) collection).SetDirty();
            var loaded = new StyleCollection();
            ((IStateManager) loaded).TrackViewState();
            // With SetDirty, the full content b is saved even though no tracked change happened.
            Assert.Equal(new[] { "b" }, RoundTrip(collection, loaded).Select(s => s.CssClass));
        }

        [Fact]
        public void UnknownLogEntryInLoadedStateThrows()
        {
            var collection = new StyleCollection();
            var error = Assert.Throws<FlyInternalException>(
                () => ((IStateManager) collection).LoadViewState(new object[] { "0:7" }));
            // The message is the code passed to the internal assertion.
            Assert.Equal("188101", error.Message);
        }
    }
}
