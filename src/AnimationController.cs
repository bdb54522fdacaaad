/*
 * A scene singleton that Instance finds lazily. Other code drives the UI animators through its
 * methods, and Awake hooks the camera's going-up event so that an open upgrades panel is shut by
 * the same toggle the UI uses.
 */
using UnityEngine;

/// <summary>
/// Drives the UI animations through their animators' Hide and Show values, and toggles the car
/// upgrades panel, which closes when the camera goes up.
/// </summary>
public class AnimationController : MonoBehaviour
{
    private static AnimationController _instance;

    public static AnimationController Instance
    {
        get
        {
            // The !_instance test uses Unity's object check, so a missing or destroyed instance
            // triggers a fresh scene search, and the object it finds is cached.
            if (!_instance) _instance = FindObjectOfType<AnimationController>();
            return _instance;
        }
    }

    public Animator timeText;
    public Animator progressPanel;
    public Animator topPanel;
    public Animator bonus;
    public Animator scoreText;
    public GameObject carUpgradesPanel;

    void Awake()
    {
        // Because this runs in Awake, CameraMoveController.Instance must already be findable in
        // the scene.
        CameraMoveController.Instance.OnCameraGoingUp += OnCameraGoingUp;
    }

    void OnCameraGoingUp()
    {
        // The check makes the toggle act only as a close here, so a closed panel stays closed.
        if (carUpgradesPanel.activeSelf)
        {
            ToggleCarUpgradesPanel();
        }
    }

    public void SetTimeTextAnimationValues(bool hide, bool show)
    {
        timeText.SetBool("Hide", hide);
        timeText.SetBool("Show", show);
    }

    public void SetProgressPanelAnimationValue(bool show)
    {
        progressPanel.SetBool("Show", show);
    }

    public void HideTopPanel(bool hide)
    {
        topPanel.SetBool("Hide", hide);
    }

    public void SetBonusAnimationValue(bool hide, bool show)
    {
        bonus.SetBool("Hide", hide);
        bonus.SetBool("Show", show);
    }

    public void SetScoreTextAnimationValues(bool hide, bool show)
    {
        scoreText.SetBool("Hide", hide);
        scoreText.SetBool("Show", show);
    }

    public void ToggleCarUpgradesPanel()
    {
        carUpgradesPanel.SetActive(!carUpgradesPanel.activeSelf);
    }
}
