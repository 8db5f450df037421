/*
 * Switches the scene into a delivery-choosing mode and back again. Select shows this object's
 * sprite, turns off every Highlight, and turns on each DeliveryAllow together with its own
 * Highlight. CompleteSelect hides the sprite, turns every Highlight back on and disables the
 * DeliveryAllow objects.
 */
using System.Collections.Generic;
using Level;
using Belmera.Utils.Singleton;
using UnityEngine;

public class DeliverySelect : SceneSingleton<DeliverySelect>
{
    #region Fields

    private SpriteRenderer spriteRenderer;
    private List<DeliveryAllow> listDeliveryObject;
    private List<Highlight> listHighlight;

    #endregion

    #region UnityMethods

    protected override void Init()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        listDeliveryObject = new List<DeliveryAllow>();
        // Both lists are filled only once, here, so objects added to the scene later are left out
        // of both modes.
        listDeliveryObject.AddRange(FindObjectsOfType<DeliveryAllow>());
        
        listHighlight = new List<Highlight>();
        listHighlight.AddRange(FindObjectsOfType<Highlight>());
    }

    #endregion

    #region Methods

    public void Select()
    {
        spriteRenderer.enabled = true;
        RaiseSortingLayer();
    }

    private void RaiseSortingLayer()
    {
        listHighlight.ForEach(highlight => highlight.enabled = false);
        listDeliveryObject.ForEach(deliveryObject =>
        {
            deliveryObject.enabled = true;
            deliveryObject.CurrendSpriteRenderer();
            // All highlights were turned off above, so after this only the delivery targets stay
            // highlighted.
            deliveryObject.GetComponent<Highlight>().enabled = true;
        });
    }

    public void CompleteSelect()
    {
        spriteRenderer.enabled = false;
        SortingLayer(true);
    }

    private void SortingLayer(bool isHighlight)
    {
        listHighlight.ForEach(highlight => highlight.enabled = isHighlight);
        listDeliveryObject.ForEach(deliveryObject =>
        {
            deliveryObject.enabled = false;
            deliveryObject.ReturnStateSpriteRenderer();
        });
    }

    #endregion
}
