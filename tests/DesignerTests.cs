/*
 * Checks what a design-time property grid gets for FlyTreeNodeStyle. RowBackgroundImage offers a
 * fixed list of image names and opens in StyleImageUrlEditor. The style itself expands through
 * FlyTreeNodeStyleConverter. The tests also check which categories put "$none" first, and that a
 * converter keeps its list.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using JalveVex.WebControls.Design;
using JalveVex.WebControls.TypeConverters;
using Xunit;

namespace JalveVex.WebControls.Tests
{
    public class DesignerTests
    {
        [Fact]
        public void APropertyGridOffersTheRowBackgroundImagesAndThePicker()
        {
            var style = new FlyTreeNodeStyle();
            PropertyDescriptor rowBackgroundImage = TypeDescriptor.GetProperties(style)["RowBackgroundImage"];

            Assert.True(rowBackgroundImage.Converter.GetStandardValuesSupported());
            // The expected names are the images embedded in the assembly, after "$none".
            Assert.Equal(new[] { "$none", "placeholder_row1.png", "placeholder_row2.png" },
                rowBackgroundImage.Converter.GetStandardValues().Cast<string>());
            Assert.IsType<StyleImageUrlEditor>(rowBackgroundImage.GetEditor(typeof(UITypeEditor)));
            Assert.IsType<FlyTreeNodeStyleConverter>(TypeDescriptor.GetConverter(style));
        }

        [Fact]
        public void OnlyRowBackgroundsAndIconsOfferNoneFirstAndTheListIsBuiltOnce()
        {
            // The bar list has no "$none" entry, only its sorted image names.
            Assert.Equal(new[] { "placeholder_bar1.png", "placeholder_bar2.png" },
                new BarBackgroundImageUrlConverter().GetStandardValues().Cast<string>());
            Assert.Equal(new[] { "$none", "placeholder_icon1.png", "placeholder_icon2.png" },
                new FlyTreeNodeImageUrlConverter().GetStandardValues().Cast<string>());

            var converter = new RowBackgroundImageUrlConverter();
            // Assert.Same compares references, so the second call must return the same list
            // instance, not a rebuilt one.
            Assert.Same(converter.GetStandardValues(), converter.GetStandardValues());
        }
    }
}
