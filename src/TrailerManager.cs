/*
 * Groups the database's trailer records by trailer ID into TrailerFormatData entries when the
 * lazily created singleton is first built. It then looks up the entry for a chapter, level and
 * start flag and passes it to ViewTrailerManager, or runs the finish callback at once when none
 * matches.
 */
using UnityEngine;
using System.Collections.Generic;
using AutoGenerator;
using DatabaseExporter;
using System;

public class TrailerManager
{
    private List<TrailerFormatData> dataList = new List<TrailerFormatData>();
    public TrailerManager()
    {
        List<TrailerData> records = DataBaseManager.Instance.TrailerDataRecords;

        int recordsCount = records.Count;

        for (int i = 0; i < recordsCount; i++)
        {
            TrailerData tempData = records[i];

            // Records sharing a TrailerID are merged into the entry created for the first record
            // with that ID, keeping one entry per ID.
            TrailerFormatData formatData = dataList.Find(delegate (TrailerFormatData item)
            {
                return item.trailerID == tempData.TrailerID;
            }
            );

            if (formatData == null)
            {
                dataList.Add(new TrailerFormatData(tempData));
            }
            else
            {
                formatData.addTrailerData(tempData);
            }
        }
    }

    protected static TrailerManager _Instance = null;
    /// <summary>
    /// The first access runs the constructor, so DataBaseManager.Instance must already hold the
    /// trailer records by then.
    /// </summary>
    public static TrailerManager Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new TrailerManager();
            return _Instance;
        }
    }

    public void checkTrailer(int chapterID, int levelID, bool atStart, Action trailerFinishBackcall)
    {
        TrailerFormatData formatData = dataList.Find(delegate (TrailerFormatData item)
        {
            // Only the first entry matching all three fields is shown.
            return item.chapterID == chapterID && item.levelID == levelID && item.atStart == atStart;
        }
            );
        if (formatData == null)
        {
            // With no matching trailer the callback fires immediately, so the caller continues as
            // if a trailer had finished.
            if (trailerFinishBackcall != null)
                trailerFinishBackcall();
        }
        else
            ViewTrailerManager.Instance.showTrailer(formatData, trailerFinishBackcall, true);
    }

}
