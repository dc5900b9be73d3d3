// Stand-in for the Unity player: boots the game, runs frames and takes the player's input as commands, one a line, on standard input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        private const float FRAME = 1f / 30f;
        private const double MAX_SPEED = 10.0;
        private const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

        private static readonly Stopwatch s_clock = Stopwatch.StartNew();
        private static long s_frames;

        public static void Main()
        {
            Boot.StartServer();
            // set lines at the top act before the boot, as device state does on a phone.
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim().StartsWith("set "))
            {
                Run(line.Trim());
            }
            Boot.Start();
            // The boot's first answers arrive in real time: run frames until it shows its first screen or popup (at most 20 s of real time).
            while (Canvas().childCount == 0 && s_clock.Elapsed.TotalSeconds < 20)
            {
                Frame();
            }
            for (; line != null && line.Trim() != "quit"; line = Console.ReadLine())
            {
                Run(line.Trim());
            }
            Application.Quit();
            GameServer.GameServerHost.Stop();
            Console.WriteLine("> quit");
            Environment.Exit(0);
        }

        private static void Run(string line)
        {
            if (line.Length == 0 || line[0] == '#')
            {
                return;
            }
            string[] words = line.Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            try
            {
                object result = null;
                switch (words[0])
                {
                    case "wait":
                        for (int i = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / FRAME); i > 1; i--)
                        {
                            Frame();
                        }
                        break;
                    case "draw":
                        Vector3[] points = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(','))
                            .Select(p => new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture), 0)).ToArray();
                        foreach (Vector3 p in points)
                        {
                            Input.SetMouse(p, true);
                            Frame();
                        }
                        Input.SetMouse(points[points.Length - 1], false);
                        break;
                    case "pause":
                    case "resume":
                        Engine.Pause(words[0] == "pause");
                        break;
                    case "screen":
                        Print(Canvas(), 0);
                        break;
                    case "add":
                        Type added = FindType(rest);
                        result = Engine.Placeholder(added.Name, Canvas()).AddComponent(added);
                        break;
                    case "set":
                        Set(rest);
                        break;
                    default:
                        result = Call(words[0], rest);
                        break;
                }
                Frame();
                Console.WriteLine("> " + line + (result == null ? string.Empty : " = " + result));
            }
            catch (Exception e)
            {
                e = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.WriteLine("> " + line + " failed: " + e.GetType().Name + ": " + e.Message);
            }
        }

        // One frame, paced so that the game runs at most ten times faster than real time and the server's answers arrive.
        private static void Frame()
        {
            // Each frame adds exactly 1/30 s of game time however long it really took, whereas a
            // Unity player's deltaTime follows the real time between frames. With the pacing
            // below, 30 frames still take at least 0.1 s of real time.
            Engine.Step(FRAME);
            s_frames++;
            double ahead = s_frames * FRAME / MAX_SPEED - s_clock.Elapsed.TotalSeconds;
            if (ahead > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }

        private static Transform Canvas()
        {
            return UI.ScreenManager.Instance.GetCanvas().transform;
        }

        private static void Print(Transform t, int depth)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            string line = new string(' ', depth * 2) + t.gameObject.name;
            foreach (Component c in t.GetComponents<Component>())
            {
                if (c is Text text)
                {
                    line += " \"" + text.text + "\"";
                }
                else if (c is Selectable selectable)
                {
                    line += " [" + c.GetType().Name + " interactable=" + selectable.interactable + "]";
                }
                else if (c.GetType().Assembly == typeof(GameManager).Assembly)
                {
                    line += " <" + c.GetType().Name + ">";
                }
            }
            Console.WriteLine(line);
            foreach (Transform child in t)
            {
                Print(child, depth + 1);
            }
        }

        private static Type FindType(string name)
        {
            Assembly[] assemblies = { typeof(GameManager).Assembly, typeof(GameObject).Assembly };
            Type type = assemblies.Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
                ?? assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && !t.IsNested);
            return type ?? throw new ArgumentException("no type " + name);
        }

        // "Type[qualifier].member.member": the longest leading part that names a type; the qualifier picks a component by index or object name.
        private static Type Split(string path, out string qualifier, out string[] members)
        {
            string[] parts = path.Split('.');
            for (int i = parts.Length - 1; i > 0; i--)
            {
                string name = string.Join(".", parts, 0, i);
                int q = name.IndexOf('[');
                qualifier = q < 0 ? null : name.Substring(q + 1).TrimEnd(']');
                members = parts.Skip(i).ToArray();
                try
                {
                    return FindType(q < 0 ? name : name.Substring(0, q));
                }
                catch (ArgumentException) when (i > 1)
                {
                }
            }
            throw new ArgumentException("expected Type.member: " + path);
        }

        // The active component of the type in the scene, else the type's Instance.
        private static object Instance(Type type, string qualifier)
        {
            List<Component> found = Engine.Roots.Where(r => r.activeSelf).SelectMany(r => r.GetComponentsInChildren<Component>())
                .Where(type.IsInstanceOfType).ToList();
            if (qualifier != null)
            {
                return int.TryParse(qualifier, out int index) ? found[index] : found.First(c => c.gameObject.name == qualifier);
            }
            if (found.Count > 0)
            {
                return found[0];
            }
            for (Type t = type; t != null; t = t.BaseType)
            {
                MemberInfo instance = t.GetMember("Instance", MemberTypes.Field | MemberTypes.Property, ALL & ~BindingFlags.Instance).FirstOrDefault();
                if (instance != null)
                {
                    return Get(instance, null);
                }
            }
            throw new ArgumentException("no active " + type.Name);
        }

        private static object Call(string path, string rest)
        {
            Type type = Split(path, out string qualifier, out string[] members);
            List<MethodInfo> methods = new List<MethodInfo>();
            for (Type t = type; t != null; t = t.BaseType)
            {
                methods.AddRange(t.GetMethods(ALL).Where(m => m.Name == members[0] && !m.ContainsGenericParameters));
            }
            foreach (MethodInfo m in methods)
            {
                object[] args = Args(m.GetParameters(), rest);
                if (args != null)
                {
                    return m.Invoke(m.IsStatic ? null : Instance(type, qualifier), args);
                }
            }
            throw methods.Count == 0 ? new MissingMethodException(type.Name, members[0]) : new ArgumentException("arguments do not fit " + methods[0]);
        }

        // Arguments from the text by parameter type; a Transform parameter takes the canvas; a single parameter takes the whole text (a string, even an empty one).
        private static object[] Args(ParameterInfo[] parameters, string rest)
        {
            ParameterInfo[] typed = parameters.Where(p => p.ParameterType != typeof(Transform)).ToArray();
            string[] tokens = typed.Length == 1 && (rest.Length > 0 || typed[0].ParameterType == typeof(string)) ? new[] { rest }
                : rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length > typed.Length || typed.Skip(tokens.Length).Any(p => !p.IsOptional))
            {
                return null;
            }
            return parameters.Select(p => p.ParameterType == typeof(Transform) ? Canvas()
                : Array.IndexOf(typed, p) < tokens.Length ? Parse(tokens[Array.IndexOf(typed, p)], p.ParameterType) : p.DefaultValue).ToArray();
        }

        private static object Parse(string text, Type type)
        {
            if (text == "null" && !type.IsValueType)
            {
                return null;
            }
            return type.IsEnum ? Enum.Parse(type, text, true) : type == typeof(object) ? text : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static void Set(string rest)
        {
            string[] words = rest.Split(' ', 2);
            Type type = Split(words[0], out string qualifier, out string[] members);
            MemberInfo member = Member(type, members[0]);
            object target = IsStatic(member) ? null : Instance(type, qualifier);
            for (int i = 1; i < members.Length; i++)
            {
                target = Get(member, target);
                member = Member(target.GetType(), members[i]);
            }
            object value = Parse(words.Length > 1 ? words[1] : string.Empty, member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType);
            if (member is FieldInfo field)
            {
                field.SetValue(target, value);
            }
            else
            {
                ((PropertyInfo)member).SetValue(target, value);
            }
        }

        private static MemberInfo Member(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MemberInfo member = t.GetMember(name, MemberTypes.Field | MemberTypes.Property, ALL).FirstOrDefault();
                if (member != null)
                {
                    return member;
                }
            }
            throw new MissingMemberException(type.Name, name);
        }

        private static bool IsStatic(MemberInfo member)
        {
            return member is FieldInfo f ? f.IsStatic : ((PropertyInfo)member).GetAccessors(true)[0].IsStatic;
        }

        private static object Get(MemberInfo member, object target)
        {
            return member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);
        }
    }
}
