// Stand-in for UnityEngine (Unity engine): ExecuteInEditMode — editor behaviour only.
using System;

namespace UnityEngine
{
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
