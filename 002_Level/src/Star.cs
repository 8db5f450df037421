/*
 * Swaps the star image to its completed sprite and gives it a quick grow-and-shrink pulse lasting
 * 0.2 seconds in total.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Star : MonoBehaviour
{
    [SerializeField] private Sprite starComplete;
    [SerializeField] private Image startImage;

    public void GetStar()
    {
        startImage.sprite = starComplete;
        var sequence = DOTween.Sequence();
        sequence.Append(startImage.transform.DOScale(1.75f, 0.1f));
        sequence.Append(startImage.transform.DOScale(1, 0.1f));
    }
}
