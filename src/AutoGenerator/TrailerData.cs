using System;
using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;


namespace AutoGenerator
{
    /// <summary>
    /// One line of a trailer dialog. Lines with the same TrailerID form one dialog, shown in row
    /// order before (AtStart) or after the battle of ChapterID/LevelID; LevelID 0 is the chapter's
    /// own dialog.
    /// </summary>
    public class TrailerData : RecordBase
    {
        public int TrailerID = 0;
        public int ChapterID = 0;
        public int LevelID = 0;
        public bool AtStart;
        public string Content;

        public TrailerData()
        {
        }

        /// <summary>
        /// Fields must be read in the same order they were written.
        /// </summary>
        public override void Read(DataSerializer source)
        {
            source.Read(out this.TrailerID);
            source.Read(out this.ChapterID);
            source.Read(out this.LevelID);
            source.Read(out this.AtStart);
            source.Read(out this.Content);
        }
    }
}
