/*
 * Places a UI arrow next to a world position and swaps its sprite to match the requested
 * direction. SetPositionArrow offsets the target point, projects it through the main camera into
 * screen coordinates, moves this transform there, then sets the sprite and resizes the image to
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArrowManager : MonoBehaviour {
    /// <summary>
    /// Values start at 1, so default(DirectionArrow), which is 0, matches no case and reaches the
    /// throw.
    /// </summary>
    public enum DirectionArrow { up = 1, down = 2, right = 3, left = 4}

    [SerializeField]
    private Image arrow;
    [SerializeField]
    private List<Sprite> listSpriteArrow;

    public void SetPositionArrow(Vector3 position, DirectionArrow direction) {
        switch (direction) {
            case DirectionArrow.up:
                // The offset is added in world units before projecting, so 1.5 units above the
                // target lands at that point's screen position.
                transform.position = Camera.main.WorldToScreenPoint(position + Vector3.up * 1.5f);               
                arrow.sprite = listSpriteArrow[1];
                // Resizing after each sprite swap keeps the image from keeping the previous
                // sprite's dimensions.
                arrow.SetNativeSize();
                break;
            case DirectionArrow.down:
                transform.position = Camera.main.WorldToScreenPoint(position + Vector3.down * 1.5f);
                arrow.sprite = listSpriteArrow[0];
                arrow.SetNativeSize();
                break;
            case DirectionArrow.right:
                transform.position = Camera.main.WorldToScreenPoint(position + Vector3.left * 1.5f);
                arrow.sprite = listSpriteArrow[3];
                arrow.SetNativeSize();
                break;
            case DirectionArrow.left:               
                transform.position = Camera.main.WorldToScreenPoint(position);
                arrow.sprite = listSpriteArrow[2];
                arrow.SetNativeSize();
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
        }
    }
}
