using System.Collections.Generic;
using System.Data;

namespace DICOMIZERInterfaces
{
    /// <summary>
    /// Loads an image's ultrasound regions into a regions table and hands out region objects
    /// </summary>
    public interface IUSRegions
    {
        List<IUSRegion> GetRegions(DataTable tbl, int FileID);
        void ReadRegionsToTable(DataTable tbl, object input, int FileID);
    }

    /// <summary>
    /// One ultrasound region, with the values the regions table holds for it
    /// </summary>
    public interface IUSRegion
    {
        double RegionLocationMinX0 { get; }
        double RegionLocationMinY0 { get; }
        double RegionLocationMaxX1 { get; }
        double RegionLocationMaxY1 { get; }
        double PhysicalUnitsXDirection { get; }
        double PhysicalUnitsYDirection { get; }
        double PhysicalDeltaX { get; }
        double PhysicalDeltaY { get; }
        double ReferencePixelX0 { get; }
        double ReferencePixelY0 { get; }
        double ReferencePixelPhysicalValueX { get; }
        double ReferencePixelPhysicalValueY { get; }
        int RegionSpatialFormat { get; }
        int RegionDataType { get; }
        double TransducerFrequency { get; }
        double PulseRepetitionFrequency { get; }
        double DopplerCorrectionAngle { get; }
        double SteeringAngle { get; }
        double DopplerSampleVolumeXPosition { get; }
        double DopplerSampleVolumeYPosition { get; }
        double TMLinePositionX0 { get; }
        double TMLinePositionY0 { get; }
        double TMLinePositionX1 { get; }
        double TMLinePositionY1 { get; }
        int RegionFlags { get; }
    }
}
