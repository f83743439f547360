/*
 * A serializable id with a buyTimes count; the constructor sets only the id, so buyTimes starts at
 * 0.
 */
using System;

[Serializable]
public class Shop47SimpleInfor
{
    public int id;
    public int buyTimes;

    public Shop47SimpleInfor(int id)
    {
        this.id = id;
    }
}
