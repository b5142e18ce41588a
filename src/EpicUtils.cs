using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// General helpers, the real-time wait, and the GameObject extensions that place, face and move
/// objects relative to the beast on the map's local plane (an object's localPosition). Angles
/// around the beast run counter-clockwise from straight up. Objects face along their local down,
/// as the beast does (Beast.ChangeDirection), so an object at angle a that faces the beast has a
/// z rotation of a.
/// </summary>
public static class EpicUtils
{
    #region Nested Types

    /// <summary>
    /// Waits on real time, so it keeps running while Time.timeScale is 0 (pauses, hit-pauses).
    /// </summary>
    public class WaitForRealSeconds : CustomYieldInstruction
    {
        private readonly float _endTime;

        public WaitForRealSeconds(float seconds)
        {
            _endTime = Time.realtimeSinceStartup + seconds;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < _endTime; }
        }
    }

    #endregion

    #region General

    /// <summary>
    /// For example 1234567 gives "1,234,567".
    /// </summary>
    public static string formatNumberWithCommas(int value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Up to two decimals: 1234.5 gives "1,234.5" and 15 gives "15".
    /// </summary>
    public static string formatNumberWithCommas(float value)
    {
        return value.ToString("#,0.##", CultureInfo.InvariantCulture);
    }

    public static float Clamp(float value, float min, float max)
    {
        return Mathf.Clamp(value, min, max);
    }

    public static List<T> GetEnumValues<T>()
    {
        return Enum.GetValues(typeof(T)).Cast<T>().ToList();
    }

    /// <summary>
    /// The pointer's position in world space.
    /// </summary>
    public static Vector3 GetMousePosition()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    public static Vector3 ConvertWorldPositionToLocal(Vector3 worldPosition, Transform localSpace)
    {
        return localSpace.InverseTransformPoint(worldPosition);
    }

    /// <summary>
    /// The position, in the space of the rect's parent, at which the rect would sit on the world
    /// position: the value for its anchoredPosition.
    /// </summary>
    public static Vector3 ConvertWorldPositionToLocal_Rect(Vector3 worldPosition, RectTransform rect)
    {
        return ConvertWorldPositionToLocal(worldPosition, rect.parent);
    }

    /// <summary>
    /// Destroys every child at the end of the frame.
    /// </summary>
    public static void DestroyAllChildren(this GameObject parent)
    {
        for (int i = parent.transform.childCount - 1; i >= 0; i--)
        {
            UnityEngine.Object.Destroy(parent.transform.GetChild(i).gameObject);
        }
    }

    #endregion

    #region Beast-Relative GameObject Extensions

    /// <summary>
    /// Turns the object to face the beast, or the point laneOffset beside it.
    /// </summary>
    public static void FaceBeast(this GameObject obj, Vector2 laneOffset = default(Vector2))
    {
        obj.FacePosition(MapManager.instance.beastLocalPosition, laneOffset);
    }

    public static void FaceAwayFromBeast(this GameObject obj, Vector2 laneOffset)
    {
        Face(obj, (Vector2)obj.transform.localPosition - GetBeastPoint(laneOffset));
    }

    public static void FacePosition(this GameObject obj, Vector2 position, Vector2 laneOffset)
    {
        Face(obj, position + laneOffset - (Vector2)obj.transform.localPosition);
    }

    /// <summary>
    /// The point distance away from the beast (shifted by laneOffset) on the line through the
    /// object, on the object's side.
    /// </summary>
    public static Vector2 GetPointAtDistanceFromBeast(this GameObject obj, float distance, Vector2 laneOffset = default(Vector2))
    {
        return GetBeastPoint(laneOffset) + GetDirectionFromBeast(obj, laneOffset) * distance;
    }

    /// <summary>
    /// The same point mirrored through the beast, on the far side from the object.
    /// </summary>
    public static Vector2 GetPointOnOtherSideOfBeast(this GameObject obj, float distance, Vector2 laneOffset = default(Vector2))
    {
        return GetBeastPoint(laneOffset) - GetDirectionFromBeast(obj, laneOffset) * distance;
    }

    public static void PlaceAtDistanceFromBeast(this GameObject obj, float distance, Vector2 laneOffset = default(Vector2))
    {
        SetPlanePosition(obj, obj.GetPointAtDistanceFromBeast(distance, laneOffset));
    }

    /// <summary>
    /// Keeps the object's distance from the beast and puts it at the angle, counter-clockwise from
    /// straight up.
    /// </summary>
    public static void PlaceAtAngleAroundBeast(this GameObject obj, float angle)
    {
        Vector2 beast = MapManager.instance.beastLocalPosition;
        SetPlanePosition(obj, beast + GetDirectionAtAngle(angle) * Vector2.Distance(obj.transform.localPosition, beast));
    }

    public static void MoveTowardsBeast(this GameObject obj, Vector2 laneOffset, float speed)
    {
        obj.MoveTowardsPosition(MapManager.instance.beastLocalPosition, laneOffset, speed);
    }

    /// <summary>
    /// One frame of movement at speed units a second toward position + laneOffset. The last step
    /// lands exactly on it, so callers can loop until the positions are equal.
    /// </summary>
    public static void MoveTowardsPosition(this GameObject obj, Vector2 position, Vector2 laneOffset, float speed)
    {
        SetPlanePosition(obj, Vector2.MoveTowards(obj.transform.localPosition, position + laneOffset, speed * Time.deltaTime));
    }

    /// <summary>
    /// One frame of orbiting the beast at speed units a second, counter-clockwise or clockwise,
    /// while closing in on radius at the same speed. passedLaneMark is true on the frame the orbit
    /// crosses a mark: the four attack lanes with marksLanes, else straight up and straight down.
    /// </summary>
    public static void RotateAroundBeast(this GameObject obj, float speed, bool isCounterClockwise, float radius, bool marksLanes, bool facesBeast, out bool passedLaneMark)
    {
        Vector2 beast = MapManager.instance.beastLocalPosition;
        Vector2 fromBeast = (Vector2)obj.transform.localPosition - beast;
        float step = speed * Time.deltaTime;
        float distance = fromBeast.magnitude + Mathf.Clamp(radius - fromBeast.magnitude, -step, step);
        float direction = isCounterClockwise ? 1f : -1f;
        float turn = direction * step / radius * Mathf.Rad2Deg;
        float oldAngle = GetAngle(fromBeast);

        SetPlanePosition(obj, beast + GetDirectionAtAngle(oldAngle + turn) * distance);
        if (facesBeast)
        {
            obj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, oldAngle + turn));
        }

        passedLaneMark = false;
        foreach (float markAngle in GetLaneMarkAngles(marksLanes))
        {
            // How far ahead the mark lies in the direction of travel, from 0 to 360 degrees.
            float toMark = (markAngle - oldAngle) * direction;
            toMark -= 360f * Mathf.Floor(toMark / 360f);
            passedLaneMark |= toMark > 0f && toMark <= Mathf.Abs(turn);
        }
    }

    #endregion

    #region Helpers

    private static Vector2 GetBeastPoint(Vector2 laneOffset)
    {
        return (Vector2)MapManager.instance.beastLocalPosition + laneOffset;
    }

    /// <summary>
    /// The unit direction from the beast point to the object; for an object on that point, the
    /// side it turns its back to.
    /// </summary>
    private static Vector2 GetDirectionFromBeast(GameObject obj, Vector2 laneOffset)
    {
        Vector2 fromBeast = (Vector2)obj.transform.localPosition - GetBeastPoint(laneOffset);
        return fromBeast == Vector2.zero ? (Vector2)(obj.transform.localRotation * Vector3.up) : fromBeast.normalized;
    }

    /// <summary>
    /// Angle of a direction, in degrees counter-clockwise from straight up.
    /// </summary>
    private static float GetAngle(Vector2 direction)
    {
        return Mathf.Atan2(-direction.x, direction.y) * Mathf.Rad2Deg;
    }

    private static Vector2 GetDirectionAtAngle(float angle)
    {
        return Quaternion.Euler(new Vector3(0f, 0f, angle)) * Vector3.up;
    }

    private static List<float> GetLaneMarkAngles(bool marksLanes)
    {
        if (!marksLanes)
        {
            float up = GetSpawnerAngle(MapManager.Spawner.Top);
            return new List<float> { up, up + 180f };
        }
        return new List<float> {
            GetSpawnerAngle(MapManager.Spawner.UpperLeft), GetSpawnerAngle(MapManager.Spawner.UpperRight),
            GetSpawnerAngle(MapManager.Spawner.LowerLeft), GetSpawnerAngle(MapManager.Spawner.LowerRight)
        };
    }

    private static float GetSpawnerAngle(MapManager.Spawner spawner)
    {
        return GetAngle(MapManager.instance.GetSpawnLocalPosition(spawner) - MapManager.instance.beastLocalPosition);
    }

    /// <summary>
    /// Turns the object's local down toward the direction.
    /// </summary>
    private static void Face(GameObject obj, Vector2 direction)
    {
        obj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, GetAngle(-direction)));
    }

    /// <summary>
    /// Moves the object on the map's plane and keeps its depth.
    /// </summary>
    private static void SetPlanePosition(GameObject obj, Vector2 position)
    {
        obj.transform.localPosition = new Vector3(position.x, position.y, obj.transform.localPosition.z);
    }

    #endregion
}
