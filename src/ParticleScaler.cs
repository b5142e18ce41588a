/*
 * Scales the start size and start speed of every child particle system, each frame, by the tracked
 * object's x scale times scaleFudge. The original values are captured once, on the first update,
 * and always used as the base, so the scaling doesn't compound. For example, a start size of 2
 * with x scale 0.5 and fudge 1 becomes 1 on every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleScaler : MonoBehaviour
{

  public int zRotation;
  [Range(0.1f, 10.0f)]
  public float scaleFudge = 1.0f;

  private List<float>             _startSizes;
  private List<float>             _startSpeeds;
  private ParticleSystem[]        _particleSystems;
  private GameObject              _trackObject;

  void Awake()
  {
  }

  public void Update()
  {

    UpdateScale();
  }

  void InitParticleSystems()
  {
    if ( _particleSystems == null )
    {
      _particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
      _startSizes = new List<float>(_particleSystems.Length);
      _startSpeeds = new List<float>(_particleSystems.Length);
      foreach ( var item in _particleSystems )
      {
        _startSizes.Add(item.startSize);
        _startSpeeds.Add(item.startSpeed);
      }
    }
  }

  private void UpdateScale()
  {
    if ( _trackObject == null )
    {
      // Until SetObjectToTrackScale has been given an object, this error is logged every frame.
      Debug.LogError(gameObject.name + " must have an object to track scale!");
      return;
    }
    int currentIndex = 0;
    InitParticleSystems();
    foreach ( var item in _particleSystems )
    {
      //Sizes
      item.startSize = _startSizes[currentIndex] * _trackObject.transform.localScale.x * scaleFudge;
      //Speeds
      item.startSpeed = _startSpeeds[currentIndex] * _trackObject.transform.localScale.x * scaleFudge;
      currentIndex++;
    }
  }

  public void SetObjectToTrackScale(GameObject trackObject)
  {
    if ( trackObject == null)
    {
      Debug.LogError("Attempting to track null GameObject for " + gameObject.name);
      return;
    }
    _trackObject = trackObject;
  }
}
