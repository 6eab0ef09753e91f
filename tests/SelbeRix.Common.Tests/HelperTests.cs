/*
 * Tests three helpers. ConvertPattern must escape regex metacharacters, and CheckNotNullOrEmpty
 * must be true only once a table holds a row. GetResourceImage must load an image embedded in an
 * assembly.
 */
using System.Data;
using System.Drawing;
using SelbeRix.Common;
using Xunit;

namespace SelbeRix.Common.Tests
{
    public class HelperTests : TestDomain
    {
        [Fact]
        public void ConvertPatternEscapesSpecialCharacters()
        {
            // Each of . * ? # + gets a backslash; letters pass through.
            Assert.Equal(@"a\.b\*c\?d\#e\+f", SelbeRixHelper.ConvertPattern("a.b*c?d#e+f"));
        }

        [Fact]
        public void CheckNotNullOrEmptyNeedsARow()
        {
            DataTable table = new DataTable();
            DataSet dataSet = new DataSet();
            Assert.False(SelbeRixHelper.CheckNotNullOrEmpty((DataTable)null));
            Assert.False(SelbeRixHelper.CheckNotNullOrEmpty((DataSet)null));
            // A DataSet with no tables counts as empty.
            Assert.False(SelbeRixHelper.CheckNotNullOrEmpty(dataSet));
            dataSet.Tables.Add(table);
            table.Columns.Add("c");
            // Columns alone are not enough; a row is needed.
            Assert.False(SelbeRixHelper.CheckNotNullOrEmpty(table));
            Assert.False(SelbeRixHelper.CheckNotNullOrEmpty(dataSet));
            table.Rows.Add("x");
            Assert.True(SelbeRixHelper.CheckNotNullOrEmpty(table));
            Assert.True(SelbeRixHelper.CheckNotNullOrEmpty(dataSet));
        }

        [Fact]
        public void GetResourceImageLoadsEmbeddedImage()
        {
            // The image is looked up by name among the test assembly's resources, and the using
            // block disposes it.
            using (Image image = SelbeRixHelper.GetResourceImage(typeof(HelperTests).Assembly, "blank.png"))
            {
                Assert.Equal(new Size(2, 2), image.Size);
            }
        }
    }
}
