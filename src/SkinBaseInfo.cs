/*
 * A serializable pair of a skin Id and an IsOwn flag.
 */
using System;

[Serializable]
public class SkinBaseInfo
{
    public int Id;
    public bool IsOwn;
}
