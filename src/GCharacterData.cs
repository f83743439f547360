/*
 * Asset holding the hero list, passive data, player info and the cost of resetting two slots.
 * GetCharacter asks the list by ID, and GetPassiveCharacter returns the first passive whose
 * InitialID matches, or null when none does.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterData", menuName = "GameData/GCharacterData", order = 1)]
public class GCharacterData : ScriptableObject
{
    public GListCharacterData ListData = new GListCharacterData();
    public List<PassiveCharacterDataBase> PassiveDatas = new List<PassiveCharacterDataBase>();
    public PlayerInfo _playerInfo = new PlayerInfo();
    public int CostReset2Slot = 10000;

    public CharacterInfor GetCharacter(int ID)
    {
        return ListData.GetCharacter(ID);
    }

    public PassiveCharacterDataBase GetPassiveCharacter(int ID)
    {
        return PassiveDatas.Find(x => x.InitialID == ID);
    }
}
