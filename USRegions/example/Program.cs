// Does the host's part and no more: loads the regions table, builds an image holding a sequence of
// two ultrasound regions, reads them into the table and prints the regions handed out for the file.
using DICOMIZERInterfaces;
using rzdcxLib;
using System;
using System.Data;
using System.IO;

namespace USRegionsExample
{
    /// <summary>
    /// Host side of the regions flow: a schema-only table, a hand-built image, one file ID, then a
    /// printout of the regions handed back.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The schema is read before ReadRegionsToTable so the table already has its columns. File
        /// ID 7 goes to both calls, and GetRegions hands back the regions of the rows stored under
        /// that ID.
        /// </summary>
        public static void Main()
        {
            var tbl = new DataTable();
            // USRegions.xsd must sit beside the executable. ReadXmlSchema defines columns only and
            // adds no rows.
            tbl.ReadXmlSchema(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "USRegions.xsd"));

            var regions = new DCXOBJIterator();
            // The two regions are stacked. The first spans rows 0–239 and the second rows 240–479,
            // and both span columns 0–639.
            regions.Add(Region(0, 0, 639, 239, 0.02, 1, 1, 1));
            regions.Add(Region(0, 240, 639, 479, 0.05, 3, 3, 2));
            var image = new DCXOBJ();
            image.Add(new DCXELM { Tag = 0x00100010, Value = "Doe^Jane" }); // Patient's name
            // The sequence element's value is the iterator itself, holding one DCXOBJ per region.
            image.Add(new DCXELM { Tag = 0x00186011, Value = regions });    // Sequence of ultrasound regions

            IUSRegions usRegions = new USRegions.USRegions();
            usRegions.ReadRegionsToTable(tbl, image, 7);
            foreach (IUSRegion region in usRegions.GetRegions(tbl, 7))
            {
                Console.WriteLine("Region:");
                // Reflecting over IUSRegion prints every interface property, including those
                // Region never sets. Those come back as 0 through the factory's DBNull handling.
                foreach (var property in typeof(IUSRegion).GetProperties())
                    Console.WriteLine("  " + property.Name + " = " + property.GetValue(region));
            }
        }

        /// <summary>
        /// Uses one delta for both X and Y, and the same units for both. Reference pixel,
        /// frequency, angle and TM-line elements are left out.
        /// </summary>
        private static DCXOBJ Region(double minX0, double minY0, double maxX1, double maxY1, double delta, int spatialFormat, int dataType, int flags)
        {
            var region = new DCXOBJ();
            Add(region, DICOM_TAGS_ENUM.RegionLocationMinX0, minX0);
            Add(region, DICOM_TAGS_ENUM.RegionLocationMinY0, minY0);
            Add(region, DICOM_TAGS_ENUM.RegionLocationMaxX1, maxX1);
            Add(region, DICOM_TAGS_ENUM.RegionLocationMaxY1, maxY1);
            Add(region, DICOM_TAGS_ENUM.PhysicalUnitsXDirection, 3); // cm
            Add(region, DICOM_TAGS_ENUM.PhysicalUnitsYDirection, 3);
            Add(region, DICOM_TAGS_ENUM.PhysicalDeltaX, delta);
            Add(region, DICOM_TAGS_ENUM.PhysicalDeltaY, delta);
            Add(region, DICOM_TAGS_ENUM.RegionSpatialFormat, spatialFormat);
            Add(region, DICOM_TAGS_ENUM.RegionDataType, dataType);
            Add(region, DICOM_TAGS_ENUM.RegionFlags, flags);
            return region;
        }

        /// <summary>
        /// Casts the enum to int because DCXELM.Tag is an int.
        /// </summary>
        private static void Add(DCXOBJ obj, DICOM_TAGS_ENUM tag, object value)
        {
            obj.Add(new DCXELM { Tag = (int)tag, Value = value });
        }
    }
}
