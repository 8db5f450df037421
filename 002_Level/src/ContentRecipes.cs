/*
 * Serialized references for one restaurant's recipe page; the class declares fields only and has
 * no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ContentRecipes : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI textName;
    [SerializeField]
    private Sprite spriteArrow;
    [SerializeField]
    private CaseRecipes caseRecipes;
    [SerializeField]
    private Transform parentCase;
}
