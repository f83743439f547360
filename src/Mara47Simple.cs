/*
 * Serializable container for a list of Prog47Simple records. The list starts empty rather than
 * null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Mara47Simple
{
    public List<Prog47Simple> datas = new List<Prog47Simple>();
}
