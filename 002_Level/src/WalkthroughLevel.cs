/*
 * Runs one level button on the map. Awake finds the shared "TextLevel" label, the Button on this
 * object and a child text. It builds the level number from the digits in resourceLevel's name, or
 * from numberLevelbonus when that is set, and shows it. SelectOpenSprite and SetLocked switch the
 * button's look. OnFillingButton wires the click to apply the level config and save the number
 * under the given resource's name.
 */
using Level;
using Belmera.Common.Profiles;
using Belmera.Game.Resources;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Profile;
using Belmera.Utils.Singleton;
using System.Collections.Generic;



public class WalkthroughLevel : MonoBehaviour
{
    [Header("Конфиг для прохождения")]
    [SerializeField]private WalkthrougConfig configLevel;
    [SerializeField] private Resource resourceLevel;
    [SerializeField] private List<Sprite> listOpenSprite;
    [SerializeField] private Sprite lockedSprite;
    private TextMeshProUGUI textLevel;
    private TextMeshProUGUI textNumberLevel;
    private Button startBrief;
    private string numberLevel;
    public Button StartBrief => startBrief;
    public int NumberLevel => System.Convert.ToInt32(numberLevel);
    public int CheckNumberLevel
    {
        get
        {
            // Joins every digit of the name in order, so "L1v2" gives 12 and "Level12" gives 12.
            string value = string.Empty;
            for (int i = 0; i < resourceLevel.name.Length; i++)
            {
                char c = resourceLevel.name[i];
                if (char.IsDigit(c))
                    value += c.ToString();
            }
            return System.Convert.ToInt32(value);
        }
    }

    /// <summary>
    /// -1 means no bonus number; any other value replaces the number taken from the name.
    /// </summary>
    [SerializeField] private int numberLevelbonus = -1;
    private void Awake()
    {
        textLevel = GameObject.Find("TextLevel").GetComponent<TextMeshProUGUI>();
        startBrief = GetComponent<Button>();
        // GetComponentInChildren also checks this object first, so it returns the first
        // TextMeshProUGUI found.
        textNumberLevel = GetComponentInChildren<TextMeshProUGUI>();
        numberLevel = string.Empty;
        for (int j = 0; j < resourceLevel.name.Length; j++)
        {
            if (numberLevelbonus != -1)
            {
                // When a bonus is set, every pass overwrites numberLevel with it, so the result
                // doesn't depend on the name; the loop still needs a non-empty name to run at all.
                numberLevel = numberLevelbonus.ToString();
            }
            else
            if (char.IsDigit(resourceLevel.name[j]))
                numberLevel += resourceLevel.name[j].ToString();
        }
        textNumberLevel.text = numberLevel;
    }
    public void SelectOpenSprite()
    {
        // SpriteState is a struct, so the copy is edited and then assigned back; without that
        // assignment the edits would be lost.
        SpriteState spriteState = startBrief.spriteState;
        // listOpenSprite needs at least three entries: normal, highlighted and pressed, in that
        // order.
        startBrief.image.sprite = listOpenSprite[0];
        spriteState.highlightedSprite = listOpenSprite[1];
        spriteState.pressedSprite = listOpenSprite[2];
        startBrief.spriteState = spriteState;
    }
    public void OnFillingButton(Resource resource_lvl)
    {
        // Clears earlier runtime listeners so that repeated calls don't stack handlers.
        startBrief.onClick.RemoveAllListeners();
        startBrief.onClick.AddListener(() => OnSelectButton(resource_lvl));
    }
    public void SetLocked()
    {
        startBrief.image.sprite = lockedSprite;
        // Disabling the Button component stops clicks; the number text is hidden too.
        startBrief.enabled = false;
        textNumberLevel.gameObject.SetActive(false);
    }
    public int GetCountResource(TastySecretsPlayerProfile profile) => (int)profile.GetPersistentResourceCount(resourceLevel.name);
    public void NotLocked()
    {
        textLevel.text = "";
    }
    private void OnSelectButton(Resource resource_lvl)
    {
        // The config is applied first; then the level number is saved under the resource's name in
        // the active profile.
        configLevel.SelectConfigLevel(textLevel, numberLevel);
        int numberLevelSave = System.Convert.ToInt32(numberLevel);
        ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>().SavePersistentResourceCount(resource_lvl.name, numberLevelSave);

    }



}
