// Stand-in for UnityEngine (Unity engine): SerializeField — a private field that Unity saves (and Instantiate/JsonUtility copy).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
