namespace JalveVex.WebControls.Resources
{
    /// <summary>
    /// Message keys; each key stands for the message itself.
    /// </summary>
    internal static class FlyMessage
    {
        internal const string K00006127 = "K00006127";
        internal const string K00006128 = "K00006128";
    }
}
