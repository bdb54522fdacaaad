/*
 * Drives a single reusable modal dialog. Choice fills in the title, question, RP and money
 * amounts, and wires caller actions onto the Yes, No, OK and real-money buttons, each followed by
 * ClosePanel. Update re-enables a money-gated Yes button once the player can afford it. The device
 * back button presses No, and ClosePanel resets the button state, the OK label and the content
 * position for the next request.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ModalPanelController : MonoBehaviour {
    public Text title;
    public Text question;

    public Button yesButton;
    public Button OKButton;
    public Text OKButtonText;
    public Button noButton;
    public GameObject noButtonBackground;

    public GameObject RPPlace;
    public GameObject MoneyPlace;
    public Text RPText;
    public Text MoneyText;
    public Text RealMoneyText;

    public Button realMoneyButton;

    public double YesButtonThreshold;

    public GameObject modalPanelContent;
    public GameObject modalPanelObject;

    private static ModalPanelController _instance;
    /// <summary>
    /// Found lazily with FindObjectOfType and cached, in the same way as
    /// LanguageController.Instance.
    /// </summary>
    public static ModalPanelController Instance {
        get {
            if (_instance == false) {
                _instance = FindObjectOfType<ModalPanelController>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Ignored while a dialog is already open, so a second request is dropped, not queued.
    /// Listeners are replaced only for non-null actions, and each caller action runs before
    /// ClosePanel. A button whose action is null keeps its old listeners but is hidden further
    /// down.
    /// </summary>
    public void Choice(string title, string question, UnityAction yesEvent, UnityAction noEvent, UnityAction OKEvent, double rp, double money, string okText = null, double yesThreshold = -1, UnityAction realMoneyEvent = null, float realMoneyValue = 0.99f) {
        if (modalPanelObject.activeSelf)
            return;
        if (yesEvent != null) {
            yesButton.onClick.RemoveAllListeners();
            yesButton.onClick.AddListener(yesEvent);
            yesButton.onClick.AddListener(ClosePanel);
        }
        if (noEvent != null) {
            noButton.onClick.RemoveAllListeners();
            noButton.onClick.AddListener(noEvent);
            noButton.onClick.AddListener(ClosePanel);
        }
        if (OKEvent != null) {
            OKButton.onClick.RemoveAllListeners();
            OKButton.onClick.AddListener(OKEvent);
            OKButton.onClick.AddListener(ClosePanel);
            if (okText != null) {
                OKButtonText.text = okText;
            }
        }
        if (realMoneyEvent != null) {
            realMoneyButton.onClick.RemoveAllListeners();
            realMoneyButton.onClick.AddListener(realMoneyEvent);
            realMoneyButton.onClick.AddListener(ClosePanel);
            // Formatted with the invariant culture and two decimals, so the default 0.99f always
            // shows as "$0.99" regardless of the device locale.
            RealMoneyText.text = "$" + string.Format(CultureInfo.InvariantCulture, "{0:0.00}", realMoneyValue);
        }
        this.title.text = title.ToUpper();
        this.question.text = question.ToUpper();
        RPText.text = rp.ToGoodString(true);
        MoneyText.text = money.ToGoodString(true);
        RPPlace.SetActive(rp > 0);
        MoneyPlace.SetActive(money > 0);
        modalPanelObject.SetActive(true);
        yesButton.gameObject.SetActive(yesEvent != null);
        YesButtonThreshold = yesThreshold;
        // For example, yesThreshold 500 with 300 money disables Yes, while -1 or 0 always enables
        // it.
        yesButton.interactable = yesThreshold <= 0 || MoneyController.Instance.money >= yesThreshold;
        noButtonBackground.gameObject.SetActive(noEvent != null);
        OKButton.gameObject.SetActive(OKEvent != null);
        realMoneyButton.gameObject.SetActive(realMoneyEvent != null);
    }

    void Start() {
        TouchControl.Instance.OnBackButtonPressed += OnBackButtonPressed;
    }

    /// <summary>
    /// Simulates a No click by running the listeners the No button currently holds, even when the
    /// button is hidden.
    /// </summary>
    void OnBackButtonPressed() {
        if (modalPanelObject.activeSelf) {
            noButton.onClick.Invoke();
        }
    }

    void Update() {
        if (modalPanelObject.activeSelf && yesButton.gameObject.activeSelf && YesButtonThreshold > 0) {
            // Checks only every tenth frame. It only ever enables the button and never disables it
            // again if money drops.
            if (Time.frameCount % 10 == 0 && MoneyController.Instance.money >= YesButtonThreshold) {
                yesButton.interactable = true;
            }
        }
    }

    void ClosePanel() {
        modalPanelObject.SetActive(false);
        yesButton.interactable = true;
        YesButtonThreshold = -1;
        noButton.interactable = true;
        OKButton.interactable = true;
        OKButtonText.text = LanguageController.Instance.MODAL_PANEL_OK;
        // Moves the content back to a fixed world y of -510 while keeping x and z.
        modalPanelContent.transform.position = new Vector3(modalPanelContent.transform.position.x, -510f, modalPanelContent.transform.position.z);
    }
}
