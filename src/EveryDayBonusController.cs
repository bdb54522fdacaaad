using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the daily bonus panel: when it is shown it tells the player the reward, and Collect
/// adds the reward to the research points and hides the panel.
/// </summary>
public class EveryDayBonusController : MonoBehaviour
{
    public Text rewardText;

    void OnEnable()
    {
        rewardText.text = LanguageController.Instance.INGAME_ITS_ANOTHER_DAY + " " + GameController.Instance.everyDayBonusReward.ToGoodString();
    }

    public void Collect()
    {
        MoneyController.Instance.researchPoints += GameController.Instance.everyDayBonusReward;
        gameObject.SetActive(false);
    }
}
