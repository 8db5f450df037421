/*
 * After a 0.75-second wait, clicks the upgrade button on this object if any map level found in the
 * scene has at least one star.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CheckUpgradeRestaurant : MonoBehaviour
{
    private Button butUpgrade;
    List<MetaMapsLevel> listLevelMetaMap;

    void Start()
    {
        butUpgrade = GetComponent<Button>();
        listLevelMetaMap = new List<MetaMapsLevel>();
        // Levels are collected once in Start, so level objects created later are never checked.
        listLevelMetaMap.AddRange(FindObjectsOfType<MetaMapsLevel>());
        StartCoroutine(DelayOpenUpgrade());
    }

    private IEnumerator DelayOpenUpgrade()
    {
        yield return new WaitForSeconds(0.75f);

        for (int i = 0; i < listLevelMetaMap.Count; i++)
        {
            // The first starred level triggers the click and ends the coroutine, so the button is
            // clicked at most once.
            if (listLevelMetaMap[i].GetStarLevel() > 0)
            {
                butUpgrade.onClick?.Invoke();
                yield break;
            }
        }
    }
}
