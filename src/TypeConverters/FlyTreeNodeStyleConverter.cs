using System.ComponentModel;

namespace JalveVex.WebControls.TypeConverters
{
    /// <summary>
    /// Lets a property grid open a node style into its properties.
    /// </summary>
    class FlyTreeNodeStyleConverter : ExpandableObjectConverter
    {
    }
}
