using System.IO;
using System.Web.UI;

namespace JalveVex.WebControls.Tests
{
    static class ViewStateText
    {
        // Writes view state as a page's hidden field holds it, and reads it back.
        public static object RoundTrip(object state)
        {
            var formatter = new LosFormatter();
            var writer = new StringWriter();
            formatter.Serialize(writer, state);
            return formatter.Deserialize(writer.ToString());
        }
    }
}
