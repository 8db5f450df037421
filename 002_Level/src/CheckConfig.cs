/*
 * Hides its own game object when none of its configured resources appears in the list it is given,
 * and otherwise leaves it as it is.
 */
using System.Collections.Generic;
using UnityEngine;
using Belmera.Game.Resources;
using System.Linq;

public class CheckConfig : MonoBehaviour
{
    [SerializeField]
    private Resource[] resource;

    public void CheckGameObject(List<Resource> listResource)
    {
        // Tests each configured resource against the list and takes the first match; the result is
        // null when nothing matches or the array is empty.
        var getResource = resource.FirstOrDefault(listResource.Contains);
        if (getResource == null)
        {
            // Only hides the object and never shows it again, so a later call with a matching list
            // leaves it inactive.
            gameObject.SetActive(false);
            return;
        }         
    }
}
