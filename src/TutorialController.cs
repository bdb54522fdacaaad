using UnityEngine;

/// <summary>
/// Holds the tutorial's state that the other scripts read and write; the tutorial's own flow is not
/// part of this code.
/// </summary>
public class TutorialController : MonoBehaviour
{
    private static TutorialController _instance;

    public static TutorialController Instance
    {
        get
        {
            if (!_instance) _instance = FindObjectOfType<TutorialController>();
            return _instance;
        }
    }

    public bool showTutorial;
    public TutorialSteps currentStep;
    public bool fromSave;
    public bool garageRewardUsed;
    public bool officeRewardUsed;
    public bool twoCarsRewardUsed;
    public bool stepDone;
    public bool driveSucceeded;
    public bool canDrive = true;
    public bool canMoveCamera = true;
    public bool canOfferBuy = false;
}
