using System.Collections.Generic;
using AutoGenerator;

/// <summary>
/// One trailer dialog: the TrailerData rows sharing a TrailerID, their lines kept in row order.
/// </summary>
public class TrailerFormatData
{
    public int trailerID;
    public int chapterID;
    public int levelID;
    public bool atStart;

    //对话内容，按表中顺序
    public List<string> contents = new List<string>();

    public TrailerFormatData(TrailerData data)
    {
        trailerID = data.TrailerID;
        chapterID = data.ChapterID;
        levelID = data.LevelID;
        atStart = data.AtStart;
        contents.Add(data.Content);
    }

    public void addTrailerData(TrailerData data)
    {
        contents.Add(data.Content);
    }
}
