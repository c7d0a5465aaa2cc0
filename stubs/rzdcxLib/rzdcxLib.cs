// Stand-in for rzdcxLib, the interop assembly of an outside COM toolkit for DICOM, which can't be
// had here and couldn't run (there is no COM). Written from its callers in this repository: a DICOM
// object is a list of elements (tag and value), and a sequence element's value is an iterator over
// its item objects. Beyond what they call, it holds only what a caller needs to build an image.
using System.Collections.Generic;

namespace rzdcxLib
{
    public class DCXELM
    {
        public int Tag { get; set; }
        public object Value { get; set; }
    }

    public class DCXOBJ
    {
        private readonly List<DCXELM> elements = new List<DCXELM>();

        public void Add(DCXELM element) => elements.Add(element);

        public DCXELMIterator iterator()
        {
            var it = new DCXELMIterator();
            it.Items.AddRange(elements);
            return it;
        }
    }

    public class DCXIterator<T>
    {
        internal readonly List<T> Items = new List<T>();
        private int position;

        public bool AtEnd() => position >= Items.Count;
        public T Get() => Items[position];
        public void Next() => position++;
    }

    public class DCXELMIterator : DCXIterator<DCXELM> { }

    public class DCXOBJIterator : DCXIterator<DCXOBJ>
    {
        public void Add(DCXOBJ item) => Items.Add(item);
    }

    /// <summary>The tags that USRegions.cs names, valued 0xGGGGEEEE from the DICOM data dictionary.</summary>
    public enum DICOM_TAGS_ENUM
    {
        RegionSpatialFormat = 0x00186012,
        RegionDataType = 0x00186014,
        RegionFlags = 0x00186016,
        RegionLocationMinX0 = 0x00186018,
        RegionLocationMinY0 = 0x0018601A,
        RegionLocationMaxX1 = 0x0018601C,
        RegionLocationMaxY1 = 0x0018601E,
        ReferencePixelX0 = 0x00186020,
        ReferencePixelY0 = 0x00186022,
        PhysicalUnitsXDirection = 0x00186024,
        PhysicalUnitsYDirection = 0x00186026,
        ReferencePixelPhysicalValueX = 0x00186028,
        ReferencePixelPhysicalValueY = 0x0018602A,
        PhysicalDeltaX = 0x0018602C,
        PhysicalDeltaY = 0x0018602E,
        TransducerFrequency = 0x00186030,
        TransducerType = 0x00186031,
        PulseRepetitionFrequency = 0x00186032,
        DopplerCorrectionAngle = 0x00186034,
        SteeringAngle = 0x00186036,
        DopplerSampleVolumeXPosition = 0x00186039,
        RETIRED_DopplerSampleVolumeYPosition = 0x0018603A,
        DopplerSampleVolumeYPosition = 0x0018603B,
        RETIRED_TMLinePositionX0 = 0x0018603C,
        TMLinePositionX0 = 0x0018603D,
        RETIRED_TMLinePositionY0 = 0x0018603E,
        TMLinePositionY0 = 0x0018603F,
        RETIRED_TMLinePositionX1 = 0x00186040,
        TMLinePositionX1 = 0x00186041,
        RETIRED_TMLinePositionY1 = 0x00186042,
        TMLinePositionY1 = 0x00186043,
    }
}

/// <summary>
/// Takes the place of System.Runtime.InteropServices.Marshal for code built against this stand-in,
/// since a type in the global namespace binds first. These objects hold no COM reference, so there
/// is nothing to free; the real Marshal would throw "Value must be a Com object" on them.
/// </summary>
public static class Marshal
{
    public static int ReleaseComObject(object o) => 0;
}
