/*
 * Serializable list of today's mission records, starting empty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MissionToday
{
    public List<MissionTodayInfor> lsMission = new List<MissionTodayInfor>();
}
