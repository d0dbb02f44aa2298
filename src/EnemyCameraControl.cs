/*
 * Singleton that keeps at most one enemy camera on screen. Show ignores requests while one is
 * showing. Hide animates off only the current controller and switches any other controller off at
 * once.
 */
using UnityEngine;

public class EnemyCameraControl : MonoBehaviour {

    static EnemyCameraControl instance;
    public static EnemyCameraControl Instance { get { return instance; } }
    
    bool showing;
    public EnemyController current;

    void Awake() {

        // A second instance destroys its own GameObject, so the first one registered stays the
        // singleton.
        if (instance != null) {
            Destroy(gameObject);
            return;
        }

        instance = this;

    }

    public void Show(EnemyController cont) {

        if (showing) return;

        showing = true;
        current = cont;

        current.Activating();
    }

    public void Hide(EnemyController cont) {

        if (object.ReferenceEquals(current, cont)) {            
            current.AnimateCameraOff();
            showing = false;
        } else {
            // A controller that is not the current one is switched off without animation, and the
            // showing flag is left unchanged.
            cont.DeactivateCamera();            
        }

    }

    public void Hide() {

        if (showing) {
            current.AnimateCameraOff();
            showing = false;
        }

    }

    public void Disable() {

        // This deactivates the current camera but does not clear showing, so Show calls keep being
        // ignored until Hide runs.
        if (current)
        current.DeactivateCamera();

    }

}
