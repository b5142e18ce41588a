/*
 * Sends a particle effect's object back to the object pool once its particle system is no longer
 * alive. It checks only every 0.25 seconds instead of every frame.
 */
using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour
{
  private const float IsAlive_Recheck_Rate = .25f;
  private ParticleSystem _particleSystem;
  private float          _currentRecheckTime;
  private void Awake()
  {
    _particleSystem = GetComponent<ParticleSystem>();
  }

  private void LateUpdate()
  {
    if ( _particleSystem == null ) { return; }
    _currentRecheckTime += Time.deltaTime;
    if ( _currentRecheckTime >= IsAlive_Recheck_Rate )
    {
      // Resetting the timer to zero drops any leftover time, so checks can be slightly more than
      // 0.25 seconds apart.
      _currentRecheckTime = 0;
      if ( !_particleSystem.IsAlive() )
      {
        _particleSystem.Stop();
        ObjectPool.Recycle(gameObject);
      }
    }
  }
}
