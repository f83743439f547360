/*
 * Serializable record of one daily mission: its id, progress count, detail text and completed and
 * claimed flags.
 */
using System;

[Serializable]
public class MissionTodayInfor
{
    public int id;
    public int current;
    public string missionDetail;
    public bool completed;
    public bool claimed;

    /// <summary>
    /// The constructor leaves completed and claimed false.
    /// </summary>
    public MissionTodayInfor(int id, int current, string detail)
    {
        this.id = id;
        this.current = current;
        missionDetail = detail;
    }
}
