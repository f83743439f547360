/*
 * A saved id with a claimed flag, which starts false.
 */
using System;

[Serializable]
public class Event47Simple
{
    public int id;
    public bool claimed;

    public Event47Simple(int id)
    {
        this.id = id;
    }
}
