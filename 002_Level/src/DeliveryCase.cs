/*
 * Shows one slot of a delivery order, where a non-null ReceivedSprite marks the slot as filled for
 * the manager's searches. Tablet slots are filled with InitCase and emptied with RemoveCase.
 * Big-car copies use SetDeliverySprite and are destroyed by NotTaken when unbought or by
 * SelectDelivery when bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeliveryCase : MonoBehaviour
{

    [SerializeField] private Sprite standardCase;
    [SerializeField] private Sprite receivedSprite;
    [SerializeField] private Image image;
    [SerializeField] private DeliveryAllow deliveryAllow;
    public Sprite ReceivedSprite => receivedSprite;

    public DeliveryAllow DeliveryAllow => deliveryAllow;

    public void InitCase(Sprite receivedSprite, DeliveryAllow deliveryAllow)
    {
        this.deliveryAllow = deliveryAllow;
        this.image.sprite = receivedSprite;
        this.receivedSprite = receivedSprite;
    }

    public void SetDeliverySprite(DeliveryAllow deliveryAllow)
    {
        this.deliveryAllow = deliveryAllow;
        image.raycastTarget = true;
        this.image.sprite = deliveryAllow.DeliverySprite;
    }

    public void NotTaken()
    {
        image.sprite = standardCase;
        receivedSprite = null;
        Destroy(gameObject);
    }
    
    public void RemoveCase()
    {
        image.sprite = standardCase;
        receivedSprite = null;
    }

    public void SelectDelivery()
    {
        // Refreshes the source item's resource indicator before this copy is destroyed.
        deliveryAllow.IndicatorResourceCount.UpdateCountResource();
        Destroy(gameObject);
    }
}
