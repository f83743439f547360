/*
 * Asset holding the story's StoryConversation entries, created from the GameData/ConversationStory
 * asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ConversationStory", menuName = "GameData/ConversationStory", order = 2)]
public class ConversationStory : ScriptableObject
{
    public List<StoryConversation> Conversations = new List<StoryConversation>();
}
