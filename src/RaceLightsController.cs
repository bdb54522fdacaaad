using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the race lights: when they are shown it lights them one by one, then puts them out,
/// hides them and starts the race.
/// </summary>
public class RaceLightsController : MonoBehaviour
{
    public GameObject[] lights;
    public float lightInterval = 1;

    void OnEnable()
    {
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        foreach (GameObject light in lights)
        {
            light.SetActive(false);
        }
        foreach (GameObject light in lights)
        {
            yield return new WaitForSeconds(lightInterval);
            light.SetActive(true);
        }
        yield return new WaitForSeconds(lightInterval);
        gameObject.SetActive(false);
        GameController.Instance.gameState = GameState.Race;
    }
}
