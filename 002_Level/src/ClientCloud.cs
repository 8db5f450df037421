/*
 * Shows a client's order as dish images in a speech cloud and tracks delivery by hiding them.
 * Client fills it through FillCloud, hides images with CloseElementCloud, asks IsCloseAllCloud
 * whether any remain and ends with CloseCloud. It also exposes the mood and delivery indicators
 * and the overlay images that FillingSpriteCloud covers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class ClientCloud : MonoBehaviour
{
	[Header("Облачко")]
	[SerializeField]
	private Image cloud;
	
	[Header("Индикатор Клиента")]
	[SerializeField]
	private ClientIndicator clientIndicator;
	
	[SerializeField]
	private List<Image> listImageDish;

	[SerializeField]
	private List<Image> listTempImageDish;

    [SerializeField]
    private DeliveryIndicator deliveryIndicator;
	
	public ClientIndicator ClientIndicator => clientIndicator;
	public Image Cloud => cloud;

    public DeliveryIndicator DeliveryIndicator => deliveryIndicator;
    
    public void SelectMenu()
	{
		cloud.enabled = true;
		listImageDish[0].gameObject.SetActive(true);
	}

	/// <summary>
	/// Counts an image as open only if it is active and enabled, so after CloseCloud every image
	/// reports closed.
	/// </summary>
	public bool IsCloseAllCloud()
    {
        for(int i = 0; i < listImageDish.Count; i++)
        {
            if (listImageDish[i].isActiveAndEnabled)
            {
                return false;
            }
        }

        return true;
    }

	/// <summary>
	/// Starts the mood indicator, hides every slot, then shows one slot per sprite; listSprite must
	/// not hold more sprites than listImageDish has images.
	/// </summary>
	public void FillCloud(List<Sprite> listSprite)
	{
		clientIndicator.StartIndicator();
		listImageDish.ForEach(image => image.gameObject.SetActive(false));
		for(int i = 0; i < listSprite.Count; i++)
		{
			listImageDish[i].preserveAspect = true;
			listImageDish[i].sprite = listSprite[i];
			listImageDish[i].gameObject.SetActive(true);
		}
	}

    public void FillingSpriteCloud(Sprite forgotten)
    {
        foreach(var image in listTempImageDish.Where(image => image.isActiveAndEnabled))
        {
            if (forgotten == null)
            {
                image.color = new Color(0, 0, 0, 0);
                continue;
            }

            image.sprite = forgotten;
            image.color = Color.white;
        }
    }

	/// <summary>
	/// Hides only the first active image showing this sprite, so two identical dishes need two
	/// deliveries.
	/// </summary>
	public void CloseElementCloud(Sprite sprite)
	{
		for(int i = 0; i < listImageDish.Count; i++)
		{
			if (listImageDish[i].sprite == sprite && listImageDish[i].gameObject.activeSelf)
			{
				listImageDish[i].gameObject.SetActive(false);
				break;
			}
		}
	}
	
	public void CloseCloud()
	{
        deliveryIndicator.SwitchOffImage();
        cloud.enabled = false;
		listImageDish.ForEach(image => image.gameObject.SetActive(false));
		clientIndicator.gameObject.SetActive(false);
	}
}
