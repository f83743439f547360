/*
 * Serializable record of an id with a current count and completed and claimed flags.
 */
using System;

[Serializable]
public class Prog47Simple
{
    public int id;
    public int current;
    public bool completed;
    public bool claimed;

    public Prog47Simple(int id)
    {
        this.id = id;
    }
}
