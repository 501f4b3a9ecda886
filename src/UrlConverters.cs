/*
 * Supplies design-time dropdown lists of image URL values drawn from ClientRuntimeResources by
 * category. An abstract StringConverter builds the list from a subclass's array, optionally puts
 * the "$none" entry first, and caches it per converter instance. Three subclasses choose the
 * resource category and whether "$none" appears.
 */
using System.Collections.Generic;
using System.ComponentModel;
using JalveVex.WebControls.Resources;

namespace JalveVex.WebControls
{
  abstract class ResourceImageUrlConverter : StringConverter
  {
    internal const string ImageNone = "$none";
    StandardValuesCollection m_StandardValues;

    protected abstract string[] GetStandardValuesArray();
    protected abstract bool AddNoneStandardValue { get; }

    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      // Built on the first call and reused for every later call on this instance.
      if (m_StandardValues == null)
      {
        List<string> lst = new List<string>(GetStandardValuesArray());
        if (AddNoneStandardValue)
        {
          //insert None as the first item
          lst.Insert(0, ImageNone);
        }
        m_StandardValues = new StandardValuesCollection(lst);
      }
      return m_StandardValues;
    }

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      // Returning true makes property editors offer a dropdown. GetStandardValuesExclusive is not
      // overridden, so values typed outside the list are still accepted.
      return true;
    }
  }

  class BarBackgroundImageUrlConverter : ResourceImageUrlConverter
  {
    protected override string[] GetStandardValuesArray()
    {
      return ClientRuntimeResources.GetStandardValues(ResourceCategory.bar_background);
    }

    /// <summary>
    /// Bar backgrounds offer only resource names, with no "$none" entry.
    /// </summary>
    protected override bool AddNoneStandardValue
    {
      get { return false; }
    }
  }

  class RowBackgroundImageUrlConverter : ResourceImageUrlConverter
  {
    protected override string[] GetStandardValuesArray()
    {
      return ClientRuntimeResources.GetStandardValues(ResourceCategory.row_background);
    }

    protected override bool AddNoneStandardValue
    {
      get { return true; }
    }
  }

  class FlyTreeNodeImageUrlConverter : ResourceImageUrlConverter
  {
    protected override string[] GetStandardValuesArray()
    {
      return ClientRuntimeResources.GetStandardValues(ResourceCategory.icons);
    }

    protected override bool AddNoneStandardValue
    {
      get { return true; }
    }

  }

}
