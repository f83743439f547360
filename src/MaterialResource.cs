/*
 * Serializable name and id pair for a material resource.
 */
using System;
using UnityEngine;

[Serializable]
public class MaterialResource
{
    public string name;

    public string id;

}
