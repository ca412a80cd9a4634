/*
 * Declares creating prefab instances under a parent, optionally poolable, and destroying them.
 */
using UnityEngine;

namespace com.telrania.zonk.king.view.common
{
    public interface IGameObjectFactory
    {
        GameObject Create(GameObject prefab, Transform parent, bool isPoolable);
        void DestroyInstance(GameObject instance);
    }
}
