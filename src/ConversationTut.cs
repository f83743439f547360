/*
 * Asset listing the tutorial's TutConversation entries, made from the GameData/ConversationTut
 * asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ConversationTut", menuName = "GameData/ConversationTut", order = 2)]
public class ConversationTut : ScriptableObject
{
    public List<TutConversation> Convers = new List<TutConversation>();
}
