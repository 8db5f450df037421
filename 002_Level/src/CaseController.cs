/*
 * Keeps one ResourceValue slot and a snapshot of its Count taken when the slot is filled, and
 * shows that resource's sprite for a chosen world on an Image. FillingImageSpriteResource fills
 * the slot. CleanResourceValue and DropResource change the shared ResourceValue's Count and then
 * empty the slot, so both need a filled slot first.
 */
using System;
using Belmera.Game.Resources;
using UnityEngine;
using UnityEngine.UI;

public class CaseController : MonoBehaviour
{
   [SerializeField]private Image image;
   [SerializeField]private ResourceValue resourcesValue;
   [SerializeField]private float countResource;

   public Resource GetResource()
   {
       if (resourcesValue == null || resourcesValue.Resource==null )
       {
           return null;
       }

       return resourcesValue.Resource;
   }

   public void FillingImageSpriteResource(int numberRestaurant, ResourceValue resourceValue)
   {
       image.gameObject.SetActive(true);
       // numberRestaurant indexes the resource's Worlds list, so it must be within that list's
       // range.
       image.sprite = resourceValue.Resource.Worlds[numberRestaurant].Sprites;
       image.preserveAspect=true;
       resourcesValue = resourceValue;
       countResource = resourceValue.Count;
   }

   public bool CheckResourceTrashBox()
   {
       if (resourcesValue == null || resourcesValue.Resource==null)
       {
           return false;
       }

       // Matches on a substring of the asset name, so any resource whose name contains either word
       // counts.
       return resourcesValue.Resource.name.Contains("Drop") || resourcesValue.Resource.name.Contains("Burnt");
   }

   public bool CheckResource(ResourceValue resource)
   {
       // Reference comparison: this is true only for the exact ResourceValue object that filled
       // the slot.
       return resourcesValue == resource;
   }
   
   public bool CheckCountResource(float countResource)
   {
       return this.countResource > countResource;
   }
   
   public void CleanResourceValue()
   {
       resourcesValue.Count = 0;
       RemoveResourceCloud();
   }
   
   public void RemoveResourceCloud()
   {
       image.gameObject.SetActive(false);
       resourcesValue = null;
       // With the count at -110000, CheckCountResource returns false for any argument of -110000
       // or higher.
       countResource = -110000;
   }

   public void DropResource()
   {
       resourcesValue.Count -= 1;
       RemoveResourceCloud();
   }
   
}
