/*
 * Serializable holder for a list of Event47Simple entries that starts empty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayTime47Simple
{
    public List<Event47Simple> datas = new List<Event47Simple>();
}
