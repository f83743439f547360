/*
 * Method-only attribute derived from PropertyAttribute; it holds no data itself.
 */
using System;
using UnityEngine;

namespace Sydelio.Common
{
    [AttributeUsage(AttributeTargets.Method)]
    public class EditorButtonAttribute : PropertyAttribute { }
}
