/*
 * Lists the built-in image names of one category by scanning the assembly's embedded resource
 * names.
 */
using System;
using System.Collections.Generic;

namespace JalveVex.WebControls.Resources
{
    internal static class ClientRuntimeResources
    {
        /// <summary>
        /// The names of the images embedded for a category, in ordinal order.
        /// </summary>
        internal static string[] GetStandardValues(ResourceCategory category)
        {
            // For icons the prefix is "JalveVex.WebControls.Resources.icons.", so a resource
            // ending in "icons.placeholder_icon1.png" yields "placeholder_icon1.png".
            string prefix = typeof(ClientRuntimeResources).Namespace + "." + category + ".";
            var names = new List<string>();
            foreach (string name in typeof(ClientRuntimeResources).Assembly.GetManifestResourceNames())
            {
                if (name.StartsWith(prefix, StringComparison.Ordinal))
                    names.Add(name.Substring(prefix.Length));
            }
            // An ordinal sort gives the same order on any culture and whatever order the manifest
            // lists.
            names.Sort(StringComparer.Ordinal);
            return names.ToArray();
        }
    }
}
