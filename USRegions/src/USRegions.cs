/*
 * Copies each ultrasound region in a DICOM object into a row of a DataTable, keyed by a file id,
 * and builds region objects back from those rows. ReadRegionsToTable walks the image's top-level
 * elements and passes the region sequence element to LoadFromRegionIterator. That method reads
 * each sequence item's elements into the columns of one new row and adds the row to the table.
 * GetRegions goes the other way: it filters the table by FileID and hands each row to
 * USRegionFactory. COM iterators and items are released with Marshal.ReleaseComObject once they
 * are no longer needed.
 */
using DICOMIZERInterfaces;
using rzdcxLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;

namespace USRegions
{
    /// <summary>
    ///  Collection of USRegion objects
    /// </summary>
    public class USRegions : IUSRegions
    {
        /// <summary>
        /// Get a the region collection associated to the given file.
        /// </summary>
        /// <param name="tbl">Table holding the regions</param>
        /// <param name="FileID">Id of the file that hold the regions</param>
        /// <returns>US region collection</returns>
        public List<IUSRegion> GetRegions(DataTable tbl, int FileID)
        {
            // The list is created first so that callers get an empty list, not null, when nothing
            // matches.
            List<IUSRegion> lRegion = new List<IUSRegion>();

            // The filter is built as a string, so for FileID 7 it reads "FileID=7". The table must
            // have a FileID column for Select to accept it.
            DataRow[] rows = tbl.Select("FileID=" + FileID.ToString());
            // When no row matches, the method stops here and returns the empty list.
            if (rows == null || rows.Length <= 0) return lRegion;
            IUSRegion newRegion = null;
            foreach (DataRow row in rows)
            {
                // The factory can return null for a row, and such rows are skipped. For example,
                // three matching rows with one null result give a list of two regions.
                newRegion = USRegionFactory.CreateUSRegion(row);
                if (newRegion != null)
                    lRegion.Add(newRegion);
            }

            return lRegion;
        }
        /// <summary>
        /// Load the image regions from a DCX object into a regions table
        /// </summary>
        /// <param name="tbl">db table to load in</param>
        /// <param name="input">the image to parse regions from</param>
        /// <param name="FileID">the file's id</param>
        public void ReadRegionsToTable(DataTable tbl, object input, int FileID)
        {
            // The cast gives null when input is not a DCXOBJ, and the iterator call on the next
            // line then throws before any row is added.
            DCXOBJ imageToParse = input as DCXOBJ;
            // Only the top-level elements are visited, so a region sequence is found only when it
            // sits directly on the image.
            DCXELMIterator elIt = imageToParse.iterator();
            DCXELM el = null;
            while (!elIt.AtEnd())
            {
                try
                {
                    // Any exception from reading an element or loading its regions is swallowed,
                    // so the walk goes on. Rows already added for that sequence stay in the table.
                    el = (DCXELM)elIt.Get();
                    if (el.Tag == 0x00186011) // Sequence of ultrasound regions
                    {
                        LoadFromRegionIterator(el, tbl, FileID);
                    }
                } catch (Exception ex) { }
                // Advancing outside the try keeps the loop moving after a failure; otherwise the
                // same element would be read again and again.
                elIt.Next();
            }
            // The element iterator is released once the walk is over.
            if (elIt != null)
                Marshal.ReleaseComObject(elIt);
        }

        //private
        /// <summary>
        /// Load an image's region sequence
        /// </summary>
        /// <param name="elReg">the region sequence element</param>
        /// <param name="tblRegions">the table to add a row per region to</param>
        /// <param name="FileID">the file's id</param>
        private void LoadFromRegionIterator(DCXELM elReg, DataTable tblRegions, int FileID)
        {
            // The value of a sequence element is expected to be an iterator over its items. When
            // it is not, the method adds no rows.
            DCXOBJIterator it = elReg.Value as DCXOBJIterator;
            if (it == null) return;

            DCXOBJ lDCXRegion = null;
            DICOM_TAGS_ENUM tag;
            DCXELMIterator ctIt;
            DCXELM ctEL = null;

            while (!it.AtEnd())
            {
                if (lDCXRegion != null)
                    Marshal.ReleaseComObject(lDCXRegion);
                lDCXRegion = (DCXOBJ)it.Get();
                // The new row stays detached until Rows.Add below. Columns that no tag fills keep
                // their default value, which is DBNull unless the column defines a default.
                DataRow nRow = tblRegions.NewRow();
                // This assignment is outside the inner try, so a missing FileID column throws out
                // of this method. The caller's catch then drops the remaining items of the
                // sequence.
                nRow["FileID"] = FileID; // File id column

                ctIt = lDCXRegion.iterator();
                // An item with no element iterator never reaches Rows.Add, so it adds no row.
                if (ctIt != null)
                {
                    while (!ctIt.AtEnd())
                    {
                        try
                        {
                            ctEL = (DCXELM)ctIt.Get();
                            // The raw numeric tag is cast to the enum so that the switch below can
                            // match it by name.
                            tag = (DICOM_TAGS_ENUM)ctEL.Tag;

                            switch (tag)
                            {
                                case DICOM_TAGS_ENUM.RegionLocationMinX0:
                                    nRow["RegionLocationMinX0"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.RegionLocationMinY0:
                                    nRow["RegionLocationMinY0"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.RegionLocationMaxX1:
                                    nRow["RegionLocationMaxX1"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.RegionLocationMaxY1:
                                    nRow["RegionLocationMaxY1"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.PhysicalUnitsXDirection:
                                    nRow["PhysicalUnitsXDirection"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.PhysicalUnitsYDirection:
                                    nRow["PhysicalUnitsYDirection"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.PhysicalDeltaX:
                                    nRow["PhysicalDeltaX"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.PhysicalDeltaY:
                                    nRow["PhysicalDeltaY"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.ReferencePixelX0:
                                    nRow["ReferencePixelX0"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.ReferencePixelY0:
                                    nRow["ReferencePixelY0"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.ReferencePixelPhysicalValueX:
                                    nRow["ReferencePixelPhysicalValueX"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.ReferencePixelPhysicalValueY:
                                    nRow["ReferencePixelPhysicalValueY"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                // The spatial format, data type and flags are stored as integers,
                                // while every other listed field is stored as a double.
                                case DICOM_TAGS_ENUM.RegionSpatialFormat:
                                    nRow["RegionSpatialFormat"] = Convert.ToInt32(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.RegionDataType:
                                    nRow["RegionDataType"] = Convert.ToInt32(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.TransducerFrequency:
                                    nRow["TransducerFrequency"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.PulseRepetitionFrequency:
                                    nRow["PulseRepetitionFrequency"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.DopplerCorrectionAngle:
                                    nRow["DopplerCorrectionAngle"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.SteeringAngle:
                                    nRow["SteeringAngle"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.DopplerSampleVolumeXPosition:
                                    nRow["DopplerSampleVolumeXPosition"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.DopplerSampleVolumeYPosition:
                                    nRow["DopplerSampleVolumeYPosition"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.TMLinePositionX0:
                                    nRow["TMLinePositionX0"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.TMLinePositionY0:
                                    nRow["TMLinePositionY0"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.TMLinePositionX1:
                                    nRow["TMLinePositionX1"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.TMLinePositionY1:
                                    nRow["TMLinePositionY1"] = Convert.ToDouble(ctEL.Value);
                                    break;
                                case DICOM_TAGS_ENUM.RegionFlags:
                                    nRow["RegionFlags"] = Convert.ToInt32(ctEL.Value);
                                    break;
                                // These tags are matched but nothing is stored for them, the same
                                // result as the default case.
                                case DICOM_TAGS_ENUM.TransducerType:
                                case DICOM_TAGS_ENUM.RETIRED_DopplerSampleVolumeYPosition:
                                case DICOM_TAGS_ENUM.RETIRED_TMLinePositionX0:
                                case DICOM_TAGS_ENUM.RETIRED_TMLinePositionY0:
                                case DICOM_TAGS_ENUM.RETIRED_TMLinePositionX1:
                                case DICOM_TAGS_ENUM.RETIRED_TMLinePositionY1:
                                    break;
                                default:
                                    break;
                            }
                        }
                        catch (Exception ex) { }
                        // If a conversion or column lookup fails, only that field is lost, because
                        // the iterator still advances to the next element.
                        ctIt.Next();
                    }

                    // The item's element iterator is released before its row is added, so one
                    // iterator is open per item at a time.
                    Marshal.ReleaseComObject(ctIt);
                    // The row is added only after all of the item's elements are read, so the
                    // table never holds a half-filled row from this method.
                    tblRegions.Rows.Add(nRow);
                }
                // The loop moves to the next item even when that item added no row.
                it.Next();
            }

            // Only the last region object obtained is released here; the objects from earlier
            // passes are released at the top of the loop.
            if (lDCXRegion != null)
                Marshal.ReleaseComObject(lDCXRegion);
            // The sequence iterator is released last, after the final item has been released.
            Marshal.ReleaseComObject(it);
        }
    }
}
