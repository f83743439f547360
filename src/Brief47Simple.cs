/*
 * Serializable progress of one Brief47 entry by id: count, completed, claimed.
 */
using System;

[Serializable]
public class Brief47Simple
{
    public int id;
    public int current;
    public bool completed;
    public bool claimed;

    public Brief47Simple(int id)
    {
        this.id = id;
    }
}
