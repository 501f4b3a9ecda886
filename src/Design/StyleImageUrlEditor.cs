using System.Web.UI.Design;

namespace JalveVex.WebControls.Design
{
    /// <summary>
    /// The designer's image URL picker for style images.
    /// </summary>
    class StyleImageUrlEditor : ImageUrlEditor
    {
    }
}
