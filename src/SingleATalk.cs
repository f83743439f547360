/*
 * A serializable holder of a list of talk strings, which starts empty until filled.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SingleATalk
{
    public List<string> Talks = new List<string>();
}
