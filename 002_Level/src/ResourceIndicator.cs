/*
 * A serializable pair of a resource and a sprite, set in the inspector. SetSpriteResource enables
 * the given Image and shows that sprite on it.
 */
using System;
using Belmera.Game.Resources;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ResourceIndicator
{
    [SerializeField] private Resource resource;
    [SerializeField] private Sprite spriteResource;

    public Resource Resource => resource;

    public void SetSpriteResource(Image image)
    {
        image.enabled = true;
        image.sprite = spriteResource;
    }
}
