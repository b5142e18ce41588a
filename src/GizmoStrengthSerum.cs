/*
 * Stays active until the last enemy of a wave dies, then returns itself to the pool.
 */
using UnityEngine;

public class GizmoStrengthSerum : Gizmo
{
	protected override void OnEnable()
	{
		base.OnEnable();

        // Paired with the removal in OnDisable so a pooled, inactive instance never receives the
        // event.
        WaveManager.onLastEnemyKilled += HandleEvent_WaveManager_LastEnemyKilled;
	}

    protected override void OnDisable()
    {
        base.OnDisable();

        WaveManager.onLastEnemyKilled -= HandleEvent_WaveManager_LastEnemyKilled;
    }

    private void HandleEvent_WaveManager_LastEnemyKilled()
    {
		ObjectPool.Recycle(gameObject);
    }
}
