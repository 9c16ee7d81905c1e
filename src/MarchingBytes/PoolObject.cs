/*
 * Marks a game object with a pool name and an isPooled flag; the class only stores them.
 */
using UnityEngine;

namespace MarchingBytes
{
	public class PoolObject : MonoBehaviour 
	{
		public string poolName;
		public bool isPooled;
    }
}
