/*
 * Gives subclasses empty virtual Awake, Start, Update and OnDestroy hooks to override, and can run
 * an Action after a delay on a coroutine owned by this component.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Core.Utils
{
    public class BaseBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public void Invoke(Action action, float time)
        {
            StartCoroutine(InvokeAfter(action, time));
        }

        private IEnumerator InvokeAfter(Action action, float time)
        {
            // WaitForSeconds counts scaled time, so while Time.timeScale is 0 the action does not
            // fire.
            yield return new WaitForSeconds(time);
            action();
        }
    }
}
