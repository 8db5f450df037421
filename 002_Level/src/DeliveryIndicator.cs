/*
 * Shows on one Image the sprite paired with a resource in the serialized list, or hides that
 * Image.
 */
using Belmera.Game.Resources;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DeliveryIndicator : MonoBehaviour
{
    [SerializeField] private Image indicator;
    [SerializeField] private List<ResourceIndicator> listResourceIndicator;

    public void SetSprite(Resource resource)
    {
        for (int i = 0; i < listResourceIndicator.Count; i++)
        {
            // The first matching entry wins; if nothing matches, the Image keeps its current
            // state.
            if (listResourceIndicator[i].Resource == resource)
            {
                listResourceIndicator[i].SetSpriteResource(indicator);
                return;
            }
        }
    }
    public void SwitchOffImage()
    {
        indicator.enabled = false;
    }
}
