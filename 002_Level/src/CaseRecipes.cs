/*
 * Holds a serialized list of UI images and returns that same list to callers.
 */
using System.Collections.Generic;
using UnityEngine;

using Belmera.Utils.Singleton;
using UnityEngine.UI;

public class CaseRecipes : MonoBehaviour
{
    [SerializeField]
    private List<Image> listImageCase;

    public List<Image> GetListImage()
    {
        return listImageCase;
    }
}
