/*
 * Drives a spinning gizmo that bounces from one map wall to the next, picking a random point along
 * each wall and flipping its spin direction on every arrival. On touching an enemy it deals
 * damage, plays an explosion and returns itself to the pool; hitting a destroyable enemy weapon
 * also uses it up. Damage is the sum of two mutation values read from the active beast at hit
 * time.
 */
using UnityEngine;

public class GizmoOrbiterBouncer : Gizmo
{
    private const float Move_Speed = 12.0f;
    private const float Knockback = 1.0f;
    private const float Rotation_Degrees_Per_Second = 180.0f;
    private const float Corner_Buffer_Percent = 0.9f; // multiplier for slightly inward corner positions
	
    private Animator _animator;
    private Vector2 _moveTo;
    private MapManager.Wall _currentWall;
    /// <summary>
    /// Reset to false on each enable, which spins at -180 degrees a second until the first arrival.
    /// </summary>
    private bool _isCounterClockwise;

	protected override void Awake()
	{
		base.Awake();
		
        _animator = GetComponent<Animator>();
        // Set only here, so a pooled instance keeps its wall when recycled and its next trip
        // continues the cycle from that wall.
        _currentWall = MapManager.Wall.None;
	}

    protected override void OnEnable()
    {
		base.OnEnable();
		
        // Picks the first target wall, then starts from one of four fixed points 5 units from the
        // centre.
        _moveTo = GetNewWallPosition();
        transform.localPosition = GetRandomStartingPosition();
        _isCounterClockwise = false;
    }

    protected override void Update()
    {
		base.Update();
		
        var rotation = _isCounterClockwise ? Rotation_Degrees_Per_Second : -Rotation_Degrees_Per_Second;
        transform.Rotate(0, 0, rotation * Time.deltaTime);
        gameObject.MoveTowardsPosition(_moveTo, Vector2.zero, Move_Speed);

        // Exact equality: a new target is chosen only when the move lands exactly on _moveTo.
        if ((Vector2)transform.localPosition == _moveTo)
        {
            _moveTo = GetNewWallPosition();
            _isCounterClockwise = !_isCounterClockwise; // change direction each arrival
        }
    }

    protected override void InteractWithEnemyOnEnter(Enemy enemy)
    {
        base.InteractWithEnemyOnEnter(enemy);

        _animator.SetTrigger("Fire");
        enemy.TakeDamage(GetDamage(), Knockback, 0.0f, true, true, true, true, false, AudioManager.instance.explodeClip, AudioManager.instance.explodeClip);
        ParticleManager.instance.CreateParticleOnObject(ParticleManager.ParticleType.BombExplode, gameObject, MapManager.MapLoader.High);
        ObjectPool.Recycle(gameObject);
    }

    protected override void InteractWithEnemyWeaponOnEnter(EnemyWeapon enemyWeapon)
    {
        // Weapons not marked for destruction on collision are left alone and the bouncer keeps
        // moving.
        if (enemyWeapon.destroyOnWeaponCollide)
        {
            enemyWeapon.GetHit(GetDamage());
            ObjectPool.Recycle(gameObject);
        }
    }

    private float GetDamage()
    {
        var activeBeast = GameManager.instance.activeBeastClass;
        var returnValue = activeBeast.GetTotalMutationValue(Mutation.BehaviorType.OrbiterBouncerDamage);
        returnValue += activeBeast.GetTotalMutationValue(Mutation.BehaviorType.OrbiterMasteryDamage);
        return returnValue;
    }
	
	private Vector2 GetRandomStartingPosition()
	{
		// Each case gives a point on one axis; the default matches case 4, so any other roll still
		// returns a position.
		switch (EpicRandom.Range(1, 4))
		{
			case 1:
				return new Vector2(-5.0f, 0);
			case 2:
				return new Vector2(5.0f, 0);
			case 3:
				return new Vector2(0, -5.0f);
			case 4:
				return new Vector2(0, 5.0f);
			default:
				return new Vector2(0, 5.0f);
		}
	}

    private Vector2 GetNewWallPosition()
    {
        // Update current wall to progress around the map
        if (_currentWall == MapManager.Wall.None)
        {
            // Choose a random starting wall first
            _currentWall = EpicRandom.GetRandomEnum<MapManager.Wall>(1, 4);
        }
        else
        {
            // Move to the next wall in the cycle
            _currentWall = MapManager.instance.GetNextWall(_currentWall);
        }

        var position = MapManager.instance.GetWallBoundary(_currentWall);

        // Restrict along-wall axis to near the inner edges so it stays within the map
        switch (_currentWall)
        {
            case MapManager.Wall.Top:
            case MapManager.Wall.Bottom:
                // With a visibleMapWidth of 20, halfWidth is 10 × 0.9 = 9, so x is drawn from -9
                // to 9 while the wall boundary's y is kept.
                var halfWidth = (MapManager.instance.visibleMapWidth / 2.0f) * Corner_Buffer_Percent;
                position.x = EpicRandom.Range(-halfWidth, halfWidth);
                break;
            case MapManager.Wall.Right:
            case MapManager.Wall.Left:
                var halfHeight = (MapManager.instance.visibleMapHeight / 2.0f) * Corner_Buffer_Percent;
                position.y = EpicRandom.Range(-halfHeight, halfHeight);
                break;
        }

        return position;
    }
}
