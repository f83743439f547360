/*
 * The story zones, numbered from 1 as PrefData.CurrentZone counts them; the names are shown as
 * they are.
 */
public enum ZoneName
{
    森林 = 1,
    冰冻江河 = 2,
    冰冷洞穴 = 3,
    沙漠王国 = 4,
    黑暗自我 = 5
}
