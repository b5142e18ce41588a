/*
 * Base behaviour for pooled gameplay objects that touch enemies and enemy weapons through 2D
 * triggers and remove themselves on game events. Subclasses override the virtual Unity callbacks
 * and the three Interact hooks. Trigger enter routes by tag, while trigger stay reaches enemies
 * only when _isContinuous is set, which Awake does. OnEnable and OnDisable pair the wave-end and
 * beast-power subscriptions, whose handlers may spawn a particle and return the object to the
 * ObjectPool. Any attached ParticleSystem is rescaled to the map and restarted on each enable.
 */
using UnityEngine;

public class Gizmo : MonoBehaviour {
    public ParticleManager.ParticleType _selfDestructParticle = ParticleManager.ParticleType.None;

    public bool doesDestroySelfOnSpecial = false;
    public bool doesDestroySelfOnWaveEnd = false;

    private ParticleSystem _particleSystem = null;
    private ParticleScaler _particleScaler = null;

    protected bool _isContinuous = false;

    #region UnityMethods
    /// <summary>
    /// Overrides must call this base method to get the particle lookup and enable stay
    /// interactions; setting _isContinuous to false after the base call turns off OnTriggerStay2D
    /// handling.
    /// </summary>
    protected virtual void Awake() {
        InitParticleSystemIfPresent();
        _isContinuous = true;
    }

    protected virtual void Start() {}

    protected virtual void Update() {}

    protected virtual void LateUpdate() {}

    protected virtual void FixedUpdate() {}

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps at most one handler per active
    /// instance as the object cycles through the pool.
    /// </summary>
    protected virtual void OnEnable() {
        EnableParticleSystemIfPresent();

        WaveManager.onLastEnemyKilled += HandleEvent_WaveManager_LastEnemyKilled;
        Beast.onBeastPower += HandleEvent_Beast_BeastPower;
    }

    protected virtual void OnDisable() {
        WaveManager.onLastEnemyKilled -= HandleEvent_WaveManager_LastEnemyKilled;
        Beast.onBeastPower -= HandleEvent_Beast_BeastPower;
    }
    #endregion
    

    #region AnimationFrameEvents
    /// <summary>
    /// Runs from an animation event at the end of the clip and returns the object to the pool
    /// instead of destroying it.
    /// </summary>
    public void FrameEventEndOfTimeline() {
        ObjectPool.Recycle(gameObject);
        return;
    }
    #endregion


    #region CollisionMethods
    private void OnTriggerEnter2D(Collider2D other) {
        // Tags are compared to the enum member names, so scene tags must match those names
        // exactly.
        if (other.gameObject.CompareTag(Constants.ObjectTag.Enemy.ToString())) {
            InteractWithEnemyOnEnter(other.gameObject.GetComponent<Enemy>());
        }
        else if (other.gameObject.CompareTag(Constants.ObjectTag.EnemyWeapon.ToString())) {
            InteractWithEnemyWeaponOnEnter(other.gameObject.GetComponent<EnemyWeapon>());
        }
    }

    private void OnTriggerStay2D(Collider2D other) {
        if (!_isContinuous) { return; }

        if (other.gameObject.CompareTag(Constants.ObjectTag.Enemy.ToString())) {
            InteractWithEnemyOnStay(other.gameObject.GetComponent<Enemy>());
        }
    }

    protected virtual void InteractWithEnemyOnEnter(Enemy enemy) { }

    protected virtual void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon) { }

    protected virtual void InteractWithEnemyOnStay(Enemy enemy) { }
    #endregion


    #region EventHandlers
    private void HandleEvent_WaveManager_LastEnemyKilled() {
		// When the next wave stays on the same map, the item survives the wave end; after the
		// final wave there is no next area.
		if (doesDestroySelfOnWaveEnd && WaveManager.instance.currentArea.mapId != WaveManager.instance.nextArea?.mapId) {
            CreateSelfDestructParticle();
            ObjectPool.Recycle(gameObject);
        }
    }

    private void HandleEvent_Beast_BeastPower() {
        if (doesDestroySelfOnSpecial) {
            CreateSelfDestructParticle();
            ObjectPool.Recycle(gameObject);
        }
    }
    #endregion


    #region Helpers
    private void CreateSelfDestructParticle() {
        // None means no effect is spawned, and the item is still recycled by the caller.
        if (_selfDestructParticle != ParticleManager.ParticleType.None) {
            GameObject particle = ParticleManager.instance.CreateParticleOnObject(_selfDestructParticle, gameObject, MapManager.MapLoader.High);
            // Moves the spawned effect under the High map loader at this object's local position.
            MapManager.instance.ParentObjectToLoader(particle, MapManager.MapLoader.High, gameObject.transform.localPosition, Quaternion.identity, true, false);
        }
    }

    protected void InitParticleSystemIfPresent() {
        _particleSystem = GetComponent<ParticleSystem>();
        _particleScaler = GetComponent<ParticleScaler>();

        if (_particleScaler != null) {
            // The scaler follows the MapManager object's scale, and the immediate Update applies
            // that scale before the first frame.
            _particleScaler.SetObjectToTrackScale(MapManager.instance.gameObject);
            _particleScaler.Update();
        }
    }

    protected void EnableParticleSystemIfPresent() {
        if (_particleScaler != null) {
            _particleScaler.Update();
        }

        if (_particleSystem != null) {
            // Stopping and then calling Play(true) restarts the system and its children from the
            // beginning each time a pooled object is enabled.
            _particleSystem.Stop();
            _particleSystem.Play(true);
        }
    }
    #endregion
}
