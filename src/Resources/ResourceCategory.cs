namespace JalveVex.WebControls.Resources
{
    /// <summary>
    /// A category of built-in images; each is a folder of embedded images under Resources.
    /// </summary>
    internal enum ResourceCategory
    {
        row_background,
        bar_background,
        icons
    }
}
