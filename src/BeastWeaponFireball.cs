/*
 * A fireball that flies in a straight line toward the spawner the active beast faces.
 * CustomSpawnLogic picks the target, resets the timer and starts flight. Update then moves it each
 * frame until Distance / Speed seconds have passed, when it completes the attack and recycles
 * itself. A delayed destroy after contact stops the flight so it stays where it hit.
 */
using UnityEngine;

public class BeastWeaponFireball : BeastWeapon
{
    private const float Speed = 18.0f; // Really fast
    private const float Distance = 3.6f; 

	private float _elapsedTime;
	private ParticleSystem _particleSystem;
	private ParticleScaler _particleScaler;

    private bool _startFlying;
    private MapManager.Spawner _flyToward;
    public MapManager.Spawner flyToward { set { _flyToward = value; } }

    protected override void Awake()
	{
        base.Awake();
        _particleScaler = GetComponent<ParticleScaler>();
		// Particle size follows the map object's scale.
		_particleScaler.SetObjectToTrackScale(MapManager.instance.gameObject);
        _particleScaler.Update();
		_particleSystem = GetComponent<ParticleSystem>();
	}

	protected override void OnEnable()
	{
        base.OnEnable();
        _particleScaler.Update();
		_particleSystem.Stop();
		// The particles are stopped and replayed, children included, so a pooled fireball starts
		// its effect fresh.
		_particleSystem.Play(true);
	}

	protected override void Update()
	{
        base.Update();

        if (_startFlying)
        {
            MoveTowardsCorner();
        }
	}

	private void MoveTowardsCorner()
	{
        _elapsedTime += Time.deltaTime;

        // The lifetime is 3.6 / 18 = 0.2 s.
        if (_elapsedTime > (Distance / Speed))
        {
            CompleteAttackIfNotCompleted();
            Recycle();
            return;
        }

        // At 60 fps this is 18 / 60 = 0.3 units per frame. MoveTowards stops at the target and
        // never overshoots it.
        float travelDistance = Speed * Time.deltaTime;

        // The target is read every frame, so the fireball follows the spawner's current local
        // position.
        Vector3 cornerPosition = MapManager.instance.GetSpawnLocalPosition(_flyToward);

        Vector2 start = new Vector2(transform.localPosition.x, transform.localPosition.y);
        Vector2 end = new Vector2(cornerPosition.x, cornerPosition.y);

        Vector2 newPosition = Vector2.MoveTowards(start, end, travelDistance);
        // Only x and y move; z keeps the fireball's draw depth.
        transform.localPosition = new Vector3(newPosition.x, newPosition.y, transform.localPosition.z);
	}

    public override void CustomSpawnLogic()
    {
        base.CustomSpawnLogic();
        _flyToward = GameManager.instance.activeBeastClass.currentlyFacingSpawner;
        _elapsedTime = 0;
        _startFlying = true;
    }

    protected override void CustomDelayedDestroyActions()
    {
        base.CustomDelayedDestroyActions();
        _startFlying = false;
    }
}
