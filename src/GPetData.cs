/*
 * Asset made from the GameData create menu that holds the pet list.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PetData", menuName = "GameData/PetData", order = 1)]
public class GPetData : ScriptableObject
{
    public GListPetData ListData = new GListPetData();
}
