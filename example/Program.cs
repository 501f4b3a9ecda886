/*
 * Runs a view-state round trip for a collection of FlyStyle objects outside a page. It starts
 * tracking, adds three styles and removes the first. It then serializes the saved state with
 * LosFormatter into the text a hidden field would carry. Finally it loads that text into a fresh,
 * tracked collection and prints each restored style. The four change hooks have empty bodies, so
 * the example adds nothing to the base collection's handling of a change.
 */
using System;
using System.Drawing;
using System.IO;
using System.Web.UI;
using JalveVex.WebControls;

// Keeps a collection of styles in view state as a page does across a postback.
class StyleCollection : FlyStatefulCollection<FlyStyle>
{
    protected override void OnInsert(int index, FlyStyle value) { }
    protected override void OnRemove(int index, FlyStyle value) { }
    protected override void OnClear() { }
    protected override void OnSet(int index, FlyStyle value) { }
}

static class Program
{
    static void Main()
    {
        var styles = new StyleCollection();
        ((IStateManager) styles).TrackViewState();
        styles.Add(new FlyStyle { CssClass = "node", BackColor = Color.LightBlue });
        styles.Add(new FlyStyle { CssClass = "selected", BackColor = Color.Navy, WhiteSpace = "nowrap" });
        styles.Add(new FlyStyle { CssClass = "hover", WhiteSpace = "normal" });
        styles.RemoveAt(0);

        var formatter = new LosFormatter();
        var writer = new StringWriter();
        formatter.Serialize(writer, ((IStateManager) styles).SaveViewState());
        string hiddenField = writer.ToString();
        Console.WriteLine("view state: " + hiddenField.Length + " characters");

        var restored = new StyleCollection();
        ((IStateManager) restored).TrackViewState();
        ((IStateManager) restored).LoadViewState(formatter.Deserialize(hiddenField));
        Console.WriteLine("restored " + restored.Count + " styles");
        foreach (FlyStyle style in restored)
        {
            // An unset BackColor prints as blank instead of through its Name.
            Console.WriteLine("  CssClass={0} BackColor={1} WhiteSpace={2}",
                style.CssClass, style.BackColor.IsEmpty ? "" : style.BackColor.Name, style.WhiteSpace);
        }
    }
}
