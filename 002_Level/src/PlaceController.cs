/*
 * CheckNextPoint returns true at the first null or active-and-enabled spawn point, and false when
 * every point is inactive or the list is empty.
 */
using System.Collections.Generic;
using Belmera.Game.LevelObject;
using Belmera.Game.NavGraph;
using UnityEngine;

public class PlaceController : MonoBehaviour
{
    [SerializeField] 
    private List<
        NavGraphPoint> pointSpawn;

    public bool CheckNextPoint()
    {
        for (var i = 0; i < pointSpawn.Count; i++)
        {
            if (pointSpawn[i] == null)
            {
                return true;
            }

            if (pointSpawn[i].isActiveAndEnabled == true)
            {
                return true;
            }
        }

        return false;
    }
}
