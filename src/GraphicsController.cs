/*
 * Applies graphics settings from inspector fields: an optional frame-rate cap at Awake and a
 * shadow on/off switch whose state is mirrored into a UI toggle at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicsController : MonoBehaviour {
    public bool limitFPS;
    public int FPSlimit;
    public bool showShadows;
    public Toggle ShadowsOption;

    private static GraphicsController _instance;

    public static GraphicsController Instance {
        get {
            if (!_instance) {
                _instance = FindObjectOfType<GraphicsController>();
            }
            return _instance;
        }
    }

    private void Awake() {
        if (limitFPS) {
            // Unity ignores targetFrameRate while vSync is on, so vSync is turned off first.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = FPSlimit;
        }
    }

    private void Start() {
        // The toggle and the quality setting are both set from the inspector value, so they agree
        // at start.
        ShadowsOption.isOn = showShadows;
        ShowShadows(showShadows);
    }

    public void ShowShadows(bool show) {
        QualitySettings.shadowDistance = show ? 2000 : 0;
        this.showShadows = show;
    }
}
