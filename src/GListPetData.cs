/*
 * Serializable list of pet entries, held by GPetData.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GListPetData
{
    public List<PetInfor> Datas = new List<PetInfor>();
}
