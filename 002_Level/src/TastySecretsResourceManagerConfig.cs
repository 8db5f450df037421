/*
 * ResourceBelongsToGroup pairs a group with the resources in it and exposes them as a read-only
 * list. LabeledArrayAttribute stores the display labels passed in for list entries.
 */
using System.Collections.Generic;
using UnityEngine;
using Belmera.Game.Resources;
using System;

[Serializable]
public class ResourceBelongsToGroup
{
    public global::Level.Group gropResource;
    [SerializeField]
    private List<Resource> lisResourceLevelGroup;
    public IReadOnlyList<Resource> LisResourceLevelGroup => lisResourceLevelGroup;

}

public class LabeledArrayAttribute : PropertyAttribute
{
     public readonly string[] names;

    /// <summary>
    /// params accepts either an array or loose strings, and the array is kept as given.
    /// </summary>
    public LabeledArrayAttribute(params string[] names)
    {
        this.names = names;
    }
}
