/*
 * Creates GameObjects from prefabs and pools the poolable ones. _poolMap maps each prefab to its
 * stack, and each pooled instance to that same stack, so DestroyInstance can find the pool from
 * the instance alone. Returned instances are deactivated and pushed onto the stack; reused ones
 * are popped and reactivated. Instances that were not pooled are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.telrania.zonk.king.view.common {
	public class GameObjectFactory : MonoBehaviour, IGameObjectFactory {
		private readonly IDictionary<GameObject, Stack<GameObject>> _poolMap = new Dictionary<GameObject, Stack<GameObject>>();

		public GameObject Create(GameObject prefab, Transform parent, bool isPoolable) {

			GameObject instance;

			if (!isPoolable) {
				instance = Instantiate(prefab);
			}
			else if (!TryGetFromPool(prefab, out instance)) {
				instance = Instantiate(prefab);
				// The prefab key exists at this point because TryGetFromPool adds it on a prefab's
				// first miss.
				_poolMap.Add(instance, _poolMap[prefab]);
			}

			// Reparents only when the parent differs; passing false keeps the local transform
			// values rather than the world position.
			if(instance.transform.parent != parent)
				instance.transform.SetParent(parent, false);


			return instance;
		}

		public void DestroyInstance(GameObject instance) {
			Stack<GameObject> pool;
			// Instances created with isPoolable false are never keys in _poolMap, so they are
			// destroyed.
			if (_poolMap.TryGetValue(instance, out pool)) {
				instance.SetActive(false);
				pool.Push(instance);
			}
			else {
				Destroy(instance);
			}
		}

		private bool TryGetFromPool(GameObject prefab, out GameObject instance) {
			Stack<GameObject> pool;

			if(!_poolMap.TryGetValue(prefab, out pool)) {
				_poolMap.Add(prefab, new Stack<GameObject>());
			}
			else if (pool.Count > 0) {
				instance = pool.Pop();
				instance.SetActive(true);
				return true;
			}

			instance = null;
			return false;
		}
	}
}
