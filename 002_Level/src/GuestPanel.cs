/*
 * Pages through a fixed list of unique guests in a window, showing each one's sprite, localized
 * description and localized name. Show always starts from the first guest, and NextToBackClient
 * moves by a signed step with wrap-around. Each UniqueClient writes its sprite straight into the
 * shared Image and returns both strings through ref parameters, which the panel then copies into
 * its two text fields.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using TMPro;

using Belmera.Common.Localization;
using Belmera.Utils.Singleton;

public class GuestPanel : Window
{
    [SerializeField]
    private Image client;
    [SerializeField]
    private TextMeshProUGUI uniqueClient;
    [SerializeField]
    private TextMeshProUGUI nameUniqueClient;
    [SerializeField]
    private List<UniqueClient> listUniqueClient;

    private string textUniqueClient;
    private string textNameUniqueClient;
    private int indexUniqueClient;
    
    public override void Show()
    {
        base.Show();
        indexUniqueClient = 0;
        SelectUniqueClient();
    }
    /// <summary>
    /// Overshooting either end jumps to the opposite end rather than wrapping modulo: with 3
    /// guests, index 2 plus 1 gives 0, index 0 minus 1 gives 2, and index 1 plus 5 also gives 0.
    /// </summary>
    public void NextToBackClient(int nextClient)
    {
        int lastIndexUniqueClient = listUniqueClient.Count - 1;
        indexUniqueClient += nextClient;

        if (indexUniqueClient > lastIndexUniqueClient)
        {
            indexUniqueClient = 0;
        }

        else if (indexUniqueClient < 0)
        {
            indexUniqueClient = lastIndexUniqueClient;
        }
        SelectUniqueClient();
    }

    private void SelectUniqueClient()
    {
        // The ref strings are filled by the guest entry before the text fields are set, so both
        // texts always match the sprite just assigned.
        listUniqueClient[indexUniqueClient].SetSpriteUniqueClient(client, ref textUniqueClient, ref textNameUniqueClient);
        uniqueClient.text = textUniqueClient;
        nameUniqueClient.text = textNameUniqueClient;
    }
}

[System.Serializable]
public class UniqueClient
{
    [SerializeField] private Sprite client;
    [SerializeField] [LocalizationKey] private string keyNameClient;
    [SerializeField] [LocalizationKey] private string keyTextClient;

    public void SetSpriteUniqueClient(Image image, ref string textUniqueClient, ref string textNameUniqueClient)
    {
        image.sprite = client;
        textUniqueClient = GetStringLocalization();
        textNameUniqueClient = GetStringNameLocalization();
    }

    private string GetStringLocalization()
    {
        return SceneSingleton<LocalizationManager>.Instance.GetString(keyTextClient);
    }

    private string GetStringNameLocalization()
    {
        return SceneSingleton<LocalizationManager>.Instance.GetString(keyNameClient);
    }
}
