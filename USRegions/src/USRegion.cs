/*
 * Turns one row of the regions table into a region object. CreateUSRegion first checks the four
 * location columns and gives null if any is DBNull. Otherwise it copies each column into the
 * property of the same name through Value<T>, which turns DBNull into 0. The column names are
 * literal strings, so they must match the schema's columns. The setters are internal, so only this
 * assembly fills a region.
 */
using DICOMIZERInterfaces;
using System.Data;

namespace USRegions
{
    /// <summary>
    /// One ultrasound region, read from a row of the regions table
    /// </summary>
    public class USRegion : IUSRegion
    {
        /// <summary>
        /// The four location corners are the only columns a row must have. The factory refuses a
        /// row missing any of them.
        /// </summary>
        public double RegionLocationMinX0 { get; internal set; }
        public double RegionLocationMinY0 { get; internal set; }
        public double RegionLocationMaxX1 { get; internal set; }
        public double RegionLocationMaxY1 { get; internal set; }
        public double PhysicalUnitsXDirection { get; internal set; }
        public double PhysicalUnitsYDirection { get; internal set; }
        public double PhysicalDeltaX { get; internal set; }
        public double PhysicalDeltaY { get; internal set; }
        public double ReferencePixelX0 { get; internal set; }
        public double ReferencePixelY0 { get; internal set; }
        public double ReferencePixelPhysicalValueX { get; internal set; }
        public double ReferencePixelPhysicalValueY { get; internal set; }
        /// <summary>
        /// Value&lt;int&gt; unboxes the cell, so these columns must hold Int32 values. A boxed long
        /// or double here throws InvalidCastException, and likewise any non-double in the double
        /// columns.
        /// </summary>
        public int RegionSpatialFormat { get; internal set; }
        public int RegionDataType { get; internal set; }
        public double TransducerFrequency { get; internal set; }
        public double PulseRepetitionFrequency { get; internal set; }
        public double DopplerCorrectionAngle { get; internal set; }
        public double SteeringAngle { get; internal set; }
        public double DopplerSampleVolumeXPosition { get; internal set; }
        public double DopplerSampleVolumeYPosition { get; internal set; }
        public double TMLinePositionX0 { get; internal set; }
        public double TMLinePositionY0 { get; internal set; }
        public double TMLinePositionX1 { get; internal set; }
        public double TMLinePositionY1 { get; internal set; }
        public int RegionFlags { get; internal set; }
    }

    /// <summary>
    /// Makes US region objects from rows of the regions table
    /// </summary>
    public static class USRegionFactory
    {
        /// <summary>
        /// Create the region held in a row of the regions table.
        /// </summary>
        /// <param name="row">row of the regions table</param>
        /// <returns>the region, or null when the row has no region location</returns>
        public static IUSRegion CreateUSRegion(DataRow row)
        {
            // Example: a row with MinX0 and MinY0 set but MaxX1 null returns null. GetRegions then
            // leaves it out, as the tests expect.
            if (row.IsNull("RegionLocationMinX0") || row.IsNull("RegionLocationMinY0")
                || row.IsNull("RegionLocationMaxX1") || row.IsNull("RegionLocationMaxY1"))
                return null;

            // Every column other than the four corners may be DBNull and reads 0. A stored 0 and
            // an absent value therefore look the same to callers.
            return new USRegion
            {
                RegionLocationMinX0 = Value<double>(row, "RegionLocationMinX0"),
                RegionLocationMinY0 = Value<double>(row, "RegionLocationMinY0"),
                RegionLocationMaxX1 = Value<double>(row, "RegionLocationMaxX1"),
                RegionLocationMaxY1 = Value<double>(row, "RegionLocationMaxY1"),
                PhysicalUnitsXDirection = Value<double>(row, "PhysicalUnitsXDirection"),
                PhysicalUnitsYDirection = Value<double>(row, "PhysicalUnitsYDirection"),
                PhysicalDeltaX = Value<double>(row, "PhysicalDeltaX"),
                PhysicalDeltaY = Value<double>(row, "PhysicalDeltaY"),
                ReferencePixelX0 = Value<double>(row, "ReferencePixelX0"),
                ReferencePixelY0 = Value<double>(row, "ReferencePixelY0"),
                ReferencePixelPhysicalValueX = Value<double>(row, "ReferencePixelPhysicalValueX"),
                ReferencePixelPhysicalValueY = Value<double>(row, "ReferencePixelPhysicalValueY"),
                RegionSpatialFormat = Value<int>(row, "RegionSpatialFormat"),
                RegionDataType = Value<int>(row, "RegionDataType"),
                TransducerFrequency = Value<double>(row, "TransducerFrequency"),
                PulseRepetitionFrequency = Value<double>(row, "PulseRepetitionFrequency"),
                DopplerCorrectionAngle = Value<double>(row, "DopplerCorrectionAngle"),
                SteeringAngle = Value<double>(row, "SteeringAngle"),
                DopplerSampleVolumeXPosition = Value<double>(row, "DopplerSampleVolumeXPosition"),
                DopplerSampleVolumeYPosition = Value<double>(row, "DopplerSampleVolumeYPosition"),
                TMLinePositionX0 = Value<double>(row, "TMLinePositionX0"),
                TMLinePositionY0 = Value<double>(row, "TMLinePositionY0"),
                TMLinePositionX1 = Value<double>(row, "TMLinePositionX1"),
                TMLinePositionY1 = Value<double>(row, "TMLinePositionY1"),
                RegionFlags = Value<int>(row, "RegionFlags"),
            };
        }

        // A column left unset (DBNull) reads 0.
        private static T Value<T>(DataRow row, string column) => row.IsNull(column) ? default(T) : (T)row[column];
    }
}
