/*
 * Holds settings and references shared by enemy behaviours and turns Unity's Start and FixedUpdate
 * into the OnStart and OnFixedUpdate hooks that subclasses override. Start localizes enemyName,
 * runs OnStart, then finds the EnemyController among the children and passes it the name. The base
 * OnStart picks the Player-tagged object as target and caches the DamageReceiver.
 */
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Base class for all AI controlled enemies.
/// </summary>
public class EnemyAI : MonoBehaviour {
    public float velo = 100f;
    public float shootInterval = 0.2f;
    public string tagName;
    public string enemyName;
    public int reward; // Reward for destroying this enemy object. (For missions only)
    public TargetType type;
    public Transform machinegun;
    public float shootDistance;
    public float accuracy;
    public float rotationSpeed; // How fast does enemy turn to the target
    public bool isStaticGrounded;
    public bool lockAgmOnly;

    public bool showGuideArrow;
    public GameObject arrowModel;

    public bool isBoss;

    public LayerMask groundTouchMask;

    /// <summary>
    /// Starts at (0, -1, 0); SetWayPoint stores any position that differs from the current one.
    /// </summary>
    protected Vector3 wayPoint = -Vector3.up;
    protected GameObject target;
    protected DamageReceiver damageReceiver;
    protected GameObject chasePoint;
    protected bool finished;
    public EnemyController controller;

    // Use this for initialization
    void Start() {
        LocalizeName();
        OnStart();
        // Repeated after OnStart so the controller is named even when an override skips
        // base.OnStart.
        controller = GetComponentInChildren<EnemyController>();
        controller.enemyName = enemyName;
    }

    protected void LocalizeName() {
        // The name is only replaced when tagName is set and the current language does not use
        // special characters; otherwise the inspector value is kept.
        if (!string.IsNullOrEmpty(tagName) && ShouldTranslateName()) {
            enemyName = Localization.GlobalStr(tagName);
        }
    }

    bool ShouldTranslateName() {
        return !LanguageManager.Instance.DoesCurrLangUseSpecalChars();
    }

    void FixedUpdate() {
        OnFixedUpdate();
    }

    protected virtual void OnStart() {
        target = GameObject.FindWithTag("Player");
        damageReceiver = GetComponent<DamageReceiver>();

        controller = GetComponentInChildren<EnemyController>();
        controller.enemyName = enemyName;
    }

    protected virtual void OnFixedUpdate() { }

    protected virtual void SetWayPoint(Transform wp) {
        // A null waypoint marks the route as finished instead of moving the point.
        if (wp == null) {
            finished = true;
            return;
        }

        if (wayPoint == wp.position)
            return;

        wayPoint = wp.position;
    }

    public virtual void Reactivate() { }

    public virtual void StartDeath() {
        if (showGuideArrow && arrowModel != null) {
            arrowModel.SetActive(false);
        }
    }

    public virtual void Destroyed() {  }
}
