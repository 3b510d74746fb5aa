using UnityEngine;

/// <summary>
/// Something of the world the camera can be pointed at.
/// </summary>
public interface IWorldTargetable
{
    Vector3 WorldPosition { get; }
}
