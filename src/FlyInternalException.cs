using System;

namespace JalveVex.WebControls
{
    /// <summary>
    /// An internal fault of the library; the message is a message key or a code, never plain text.
    /// </summary>
    public class FlyInternalException : Exception
    {
        public FlyInternalException(string message) : base(message)
        {
        }
    }
}
