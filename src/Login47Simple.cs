/*
 * Serializable container for a list of Event47Simple records. The list starts empty rather than
 * null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Login47Simple
{
    public List<Event47Simple> datas = new List<Event47Simple>();
}
