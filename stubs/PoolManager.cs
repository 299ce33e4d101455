// Small replacement for the PathologicalGames PoolManager package: named pools that reuse the
// inactive copies of a prefab that they made instead of making new ones.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool
	{
		List<(Transform prefab, Transform instance)> made = new List<(Transform, Transform)>();

		public Transform Spawn (Transform prefab, Vector3 position, Quaternion rotation)
		{
			Transform instance = made.FirstOrDefault(m => m.prefab == prefab && !m.instance.gameObject.activeSelf).instance;
			if (instance == null)
			{
				instance = Object.Instantiate(prefab.gameObject).transform;
				made.Add((prefab, instance));
			}
			instance.position = position;
			instance.gameObject.SetActive(true);
			instance.gameObject.Send("OnSpawned", null);
			return instance;
		}

		public void Despawn (Transform instance)
		{
			instance.gameObject.SetActive(false);
		}
	}
}
