/*
 * A serializable list of Shop47SimpleInfor records, each an id with its buyTimes count; it starts
 * empty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Shop47Simple
{
    public List<Shop47SimpleInfor> datas = new List<Shop47SimpleInfor>();
}
