using System;
using UnityEngine;

/// <summary>
/// Object component used by pools to identify spawned and pooled instances.
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("")]
public class PoolObject : MonoBehaviour
{
	/// <summary>
	/// The name of the pool the PoolObject belongs to.
	/// </summary>
	public string poolName;
	/// <summary>
	/// Whether the object is in the pool or currently spawned.
	/// </summary>
	public bool isPooled;
}
