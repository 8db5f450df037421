/*
 * Shows the recipe book for the restaurant chosen in a Walkthrough. Every recipe content object is
 * hidden first, then only the one at the walkthrough's restaurant index is shown, and the panel
 * title is set to that restaurant's localized name.
 */
using Belmera.Utils.Singleton;

using Belmera.Game.Level;
using Belmera.Common.Profiles;

using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Profile;

public class BookRecipes : Window
{
    [SerializeField]
    private List<ContentRecipes> listContentRecipes;
    [SerializeField]
    private TextMeshProUGUI textNamePanel;

    public void SetWalkthrough(Walkthrough walkthrough)
    {
        for (int i = 0; i < listContentRecipes.Count; i++)
        {
            listContentRecipes[i].gameObject.SetActive(false);
        }

        listContentRecipes[walkthrough.IndexRestaurant].gameObject.SetActive(true);

        SelectNamePanel(walkthrough.GetNamePanel());
    }

    private void SelectNamePanel(string namePanel)
    {
        textNamePanel.text = namePanel;
    }
}
