using UnityEngine;

/// <summary>
/// The Critsplosion: a blast on a critically hit enemy that damages every enemy it touches. Its
/// Animator's "Fire" timeline returns it to the pool (FrameEventEndOfTimeline).
/// </summary>
public class GizmoDamageExplosion : Gizmo
{
    private const float Knockback = 1f;

    private float _damage;
    private Animator _animator;

    protected override void Awake()
    {
        base.Awake();

        _animator = GetComponent<Animator>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        _animator.SetTrigger("Fire");
    }

    public void Init(float damage)
    {
        _damage = damage;
    }

    protected override void InteractWithEnemyOnEnter(Enemy enemy)
    {
        base.InteractWithEnemyOnEnter(enemy);

        // It can't crit, so it can't set off another Critsplosion.
        enemy.TakeDamage(_damage, Knockback, 0, true, false, true, true, false, AudioManager.instance.GetRandomEnemyHitClip(), AudioManager.instance.genericEnemyCritClip);
    }
}
