/*
 * Keeps a stack of screens built from prefabs under Prefabs/Screens, each paired with its
 * instantiated root. PushScreen adds one and plays its intro. PopScreen removes the top and
 * destroys it after its outro. ReplaceAllScreens destroys every root at once and builds a new
 * screen. Each transition gets the id of the screen on the other side, or NONE.
 */
using System;
using System.Collections.Generic;
using Core.Utils;
using UnityEngine;

namespace UI
{
    public class ScreenManager : MonoSingleton<ScreenManager>
    {
        private const string SCREEN_PATH = "Prefabs/Screens/";

        [SerializeField] private Canvas m_canvas;

        /// <summary>
        /// Both lists stay index-aligned, so entry i of each belongs to the same screen; they must
        /// always be added to and removed from together.
        /// </summary>
        private readonly List<Screen> m_screens = new List<Screen>();
        private readonly List<GameObject> m_roots = new List<GameObject>();

        /// <summary>
        /// Falls back to a child Canvas, then to a new one under this object, so screens always get
        /// a parent.
        /// </summary>
        public Canvas GetCanvas()
        {
            if (!m_canvas)
            {
                m_canvas = GetComponentInChildren<Canvas>();
            }
            if (!m_canvas)
            {
                GameObject canvas = new GameObject("Canvas", typeof(Canvas));
                canvas.transform.SetParent(transform, false);
                m_canvas = canvas.GetComponent<Canvas>();
            }
            return m_canvas;
        }

        public Screen GetCurrentScreen()
        {
            return m_screens.Count > 0 ? m_screens[m_screens.Count - 1] : null;
        }

        public void PushScreen(string className)
        {
            Screen previous = GetCurrentScreen();
            Screen screen = CreateScreen(className);
            screen.StartTransitionIn(previous ? previous.GetScreenID() : ScreenID.NONE, screen.TransitionedIn);
        }

        public void PopScreen()
        {
            Screen screen = GetCurrentScreen();
            if (!screen)
            {
                return;
            }
            // The root is read before the entries are removed so the outro callback can still
            // destroy it.
            GameObject root = m_roots[m_roots.Count - 1];
            m_screens.RemoveAt(m_screens.Count - 1);
            m_roots.RemoveAt(m_roots.Count - 1);

            Screen next = GetCurrentScreen();
            // The screen underneath gets its screen event at once, before the outgoing outro
            // finishes.
            if (next)
            {
                next.SendScreenEvent();
            }
            screen.StartTransitionOut(next ? next.GetScreenID() : ScreenID.NONE, () =>
            {
                screen.TransitionedOut();
                Destroy(root);
            });
        }

        public void ReplaceAllScreens(string className)
        {
            Screen previous = GetCurrentScreen();
            ScreenID previousID = previous ? previous.GetScreenID() : ScreenID.NONE;
            // Old screens are destroyed without outro transitions, unlike in PopScreen, and Unity
            // removes them at the end of the frame.
            foreach (GameObject root in m_roots)
            {
                Destroy(root);
            }
            m_screens.Clear();
            m_roots.Clear();

            Screen screen = CreateScreen(className);
            screen.StartTransitionIn(previousID, screen.TransitionedIn);
        }

        private Screen CreateScreen(string className)
        {
            GameObject root = Instantiate(Resources.Load<GameObject>(SCREEN_PATH + className), GetCanvas().transform);
            // The prefab name doubles as the class name looked up in Screen's assembly, so a class
            // inside a namespace is found only by its full name. If no such type exists, the first
            // Screen component found under the root is used.
            Type type = typeof(Screen).Assembly.GetType(className) ?? typeof(Screen);
            Screen screen = (Screen)root.GetComponentInChildren(type);
            m_screens.Add(screen);
            m_roots.Add(root);
            screen.SendScreenEvent();
            return screen;
        }
    }
}
