/*
 * Gives each component type T one shared instance. Instance returns the stored one, or else finds
 * a T in the scene, or else creates a GameObject holding a new T. Awake claims an empty slot and
 * calls Init only on the stored instance.
 */
using UnityEngine;

namespace Core.Utils
{
    public abstract class MonoSingleton<T> : BaseBehaviour where T : MonoBehaviour
    {
        private static T s_instance;

        public static T Instance
        {
            get
            {
                // Unity's null check is also true for a destroyed instance, so in that case a new
                // one is looked up or created.
                if (s_instance == null)
                {
                    s_instance = FindObjectOfType<T>();
                    if (s_instance == null && !typeof(T).IsAbstract)
                    {
                        s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return s_instance;
            }
        }

        public static U GetTypedInstance<U>() where U : class
        {
            return Instance as U;
        }

        protected override void Awake()
        {
            base.Awake();
            if (s_instance == null)
            {
                s_instance = this as T;
            }
            if (s_instance == this)
            {
                Init();
            }
        }

        protected virtual void Init()
        {
        }
    }
}
