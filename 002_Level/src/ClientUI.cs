/*
 * Shows how many clients are still to come and, once that count reaches zero, asks the goal
 * manager to show the win or lose panel.
 */
using Belmera.Utils.Singleton;
using TMPro;

using UnityEngine;

public class ClientUI : SceneSingleton<ClientUI>
{
    [SerializeField] private TextMeshProUGUI countClientText;
    
    private int countClient;

    public int CountClient { set { countClient = value; CurrentCountClient(); }}

    protected override void Init()
    {
        
    }

    public void WalkedClient()
    {
        // Each client who leaves lowers the count by one, and at zero or below the level ends.
        countClient--;
        CurrentCountClient();
        if (countClient <= 0)
        {
            SceneSingleton<GoalManager>.Instance.GoalPanel();
        }
    }

    private void CurrentCountClient()
    {
        countClientText.text = countClient.ToString("F0");
    }
}
