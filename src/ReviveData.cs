/*
 * Empty ScriptableObject type with no fields or behavior.
 */
using UnityEngine;

public class ReviveData : ScriptableObject
{
}
