/*
 * Drives a rage gauge. Value reads and writes the progress bar, Show turns the whole object tree
 * on or off, and Rage starts or stops the rage animation while showing or hiding its text.
 */
using UnityEngine;

public class UIRageGauge : MonoBehaviour {
    public PackedSprite animOnRage;
    public SpriteText textOnRage;
    public UIProgressBar gaugeBar;

    protected PackedSprite thisSprite;

    public float Value {
        get { return gaugeBar.Value; }
        set { gaugeBar.Value = value; }
    }

    void Start() {
    }

    void Update() {
    }

    public PackedSprite RageBar {
        // Looks up the PackedSprite on this object on first access and caches it for later calls.
        get {
            if (thisSprite == null) {
                thisSprite = GetComponent<PackedSprite>();
            }
            return thisSprite;
        }
    }

    public void Show(bool show) {
        gameObject.SetActiveRecursively(show);
    }

    public void Rage(bool rage) {
        if (rage) {
            animOnRage.PlayAnim(0);
            textOnRage.gameObject.SetActiveRecursively(true);
        } else {
            animOnRage.StopAnim();
            textOnRage.gameObject.SetActiveRecursively(false);
        }
    }
}
