/*
 * Empty property attribute that only marks a field; it carries no data.
 */
using UnityEngine;

public class EnumFlagAttribute : PropertyAttribute
{
}
