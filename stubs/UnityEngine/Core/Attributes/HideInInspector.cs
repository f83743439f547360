// Stand-in for UnityEngine (Unity engine): HideInInspector — editor display only.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
