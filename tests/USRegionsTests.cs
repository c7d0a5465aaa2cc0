/*
 * Drives ReadRegionsToTable and GetRegions through images built in code. Element makes one
 * tag/value pair, and Image gathers elements into an object. Region adds four location corners to
 * a 640-pixel-wide, 240-pixel-tall box whose top row is given. Sequence wraps items in the
 * iterator that serves as the region sequence element's value. Each test then checks the rows and
 * the regions that come back.
 */
using DICOMIZERInterfaces;
using rzdcxLib;
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class USRegionsTests
    {
        private const int RegionSequence = 0x00186011;
        private readonly IUSRegions usRegions = new USRegions.USRegions();
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with an empty table.
        /// </summary>
        private readonly DataTable tbl = new DataTable();

        public USRegionsTests()
        {
            tbl.ReadXmlSchema(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "USRegions.xsd"));
        }

        [Fact]
        public void ReadRegionsToTableLeavesOneRowPerRegionWithItsFileIdAndValues()
        {
            // Two regions give two rows. Only the first carries the extra PhysicalDeltaX and
            // RegionFlags elements.
            usRegions.ReadRegionsToTable(tbl, Image(Element(RegionSequence, Sequence(
                Region(0, Element(DICOM_TAGS_ENUM.PhysicalDeltaX, 0.02), Element(DICOM_TAGS_ENUM.RegionFlags, 2)),
                Region(240)))), 7);

            Assert.Equal(2, tbl.Rows.Count);
            Assert.All(tbl.Rows.Cast<DataRow>(), row => Assert.Equal(7, row["FileID"]));
            Assert.Equal(0.02, tbl.Rows[0]["PhysicalDeltaX"]);
            Assert.Equal(2, tbl.Rows[0]["RegionFlags"]);
            // 639.0 comes from the fixed MaxX1 that Region always sets.
            Assert.Equal(639.0, tbl.Rows[0]["RegionLocationMaxX1"]);
            Assert.Equal(240.0, tbl.Rows[1]["RegionLocationMinY0"]);
        }

        [Fact]
        public void GetRegionsReturnsThatFilesRegionsWithTheirValuesAndNoneOfAnotherFile()
        {
            usRegions.ReadRegionsToTable(tbl, Image(Element(RegionSequence, Sequence(
                Region(0, Element(DICOM_TAGS_ENUM.RegionSpatialFormat, 1)), Region(240)))), 7);
            // File 8's region, with top row 480, must not appear among file 7's regions.
            usRegions.ReadRegionsToTable(tbl, Image(Element(RegionSequence, Sequence(Region(480)))), 8);

            var regions = usRegions.GetRegions(tbl, 7);

            Assert.Equal(new[] { 0.0, 240.0 }, regions.Select(r => r.RegionLocationMinY0));
            Assert.Equal(1, regions[0].RegionSpatialFormat);
            Assert.Equal(639.0, regions[1].RegionLocationMaxX1);
            // The second region never set RegionSpatialFormat. Its column stays DBNull, so
            // Value<int> gives 0.
            Assert.Equal(0, regions[1].RegionSpatialFormat); // unset reads 0
        }

        [Fact]
        public void ElementsOutsideTheRegionSequenceUnnamedAndRetiredTagsAreIgnored()
        {
            // The region nested under 0x00081115 must add no row. The unnamed tag and the retired
            // TMLinePositionX0 tag must fill no column.
            usRegions.ReadRegionsToTable(tbl, Image(
                Element(0x00081115, Sequence(Region(100))), // another sequence holding a region
                Element(RegionSequence, Sequence(Region(0,
                    Element(0x00186099, 5.0), // a tag the enum does not name
                    Element(DICOM_TAGS_ENUM.RETIRED_TMLinePositionX0, 5.0))))), 7);

            DataRow row = Assert.Single(tbl.Rows.Cast<DataRow>());
            Assert.Equal(0.0, row["RegionLocationMinY0"]);
            Assert.True(row.IsNull("TMLinePositionX0"));
        }

        [Fact]
        public void RegionWithoutLocationGivesARowButNoRegion()
        {
            // The first item has no location and the second has only MinX0 and MinY0. Each still
            // adds a row, but only the third yields a region. File 9 has no rows, so its list is
            // empty.
            usRegions.ReadRegionsToTable(tbl, Image(Element(RegionSequence, Sequence(
                Image(Element(DICOM_TAGS_ENUM.PhysicalDeltaX, 0.02)),
                Image(Element(DICOM_TAGS_ENUM.RegionLocationMinX0, 0.0), Element(DICOM_TAGS_ENUM.RegionLocationMinY0, 0.0)),
                Region(240)))), 7);

            Assert.Equal(3, tbl.Rows.Count);
            Assert.Equal(240.0, Assert.Single(usRegions.GetRegions(tbl, 7)).RegionLocationMinY0);
            Assert.Empty(usRegions.GetRegions(tbl, 9));
        }

        private static DCXOBJ Image(params DCXELM[] elements)
        {
            var obj = new DCXOBJ();
            foreach (DCXELM element in elements)
                obj.Add(element);
            return obj;
        }

        private static DCXOBJ Region(double minY0, params DCXELM[] more)
        {
            return Image(new[]
            {
                Element(DICOM_TAGS_ENUM.RegionLocationMinX0, 0.0),
                Element(DICOM_TAGS_ENUM.RegionLocationMinY0, minY0),
                Element(DICOM_TAGS_ENUM.RegionLocationMaxX1, 639.0),
                Element(DICOM_TAGS_ENUM.RegionLocationMaxY1, minY0 + 239),
            }.Concat(more).ToArray());
        }

        private static DCXOBJIterator Sequence(params DCXOBJ[] items)
        {
            var it = new DCXOBJIterator();
            foreach (DCXOBJ item in items)
                it.Add(item);
            return it;
        }

        private static DCXELM Element(DICOM_TAGS_ENUM tag, object value) => Element((int)tag, value);

        private static DCXELM Element(int tag, object value) => new DCXELM { Tag = tag, Value = value };
    }
}
