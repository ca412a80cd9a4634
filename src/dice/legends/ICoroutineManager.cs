using System.Collections;
using UnityEngine;

namespace com.telrania.dice.legends
{
    /// <summary>
    /// Runs coroutines for services that are not MonoBehaviours; ApplicationRoot implements it.
    /// </summary>
    public interface ICoroutineManager
    {
        bool IsExist { get; }

        Coroutine StartCoroutine(IEnumerator routine);

        void StopCoroutine(Coroutine routine);
    }
}
