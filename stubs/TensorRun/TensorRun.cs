// Stand-in for the Android recognition plug-in: ranks its classes by how closely each class's template drawing matches a drawing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace com.kwaleeplugins.tensorflow
{
    public class TensorRun
    {
        private const string ASSET_URL = "file:///android_asset/";
        private const int SAMPLES = 64;
        private const double TEMPERATURE = 0.02;

        private readonly Dictionary<string, List<Vector2>> m_templates = new Dictionary<string, List<Vector2>>();

        private static string AssetPath(string url)
        {
            return Path.Combine(Application.dataPath, "..", "stubs", "TensorRun", "android_asset", url.Replace(ASSET_URL, string.Empty));
        }

        private static IEnumerable<string> Lines(string file)
        {
            return File.ReadAllLines(AssetPath(file)).Where(l => l.Length > 0 && l[0] != '#');
        }

        public void LoadModel(string model, string classes)
        {
            Dictionary<string, string[]> templates = Lines("templates.txt").Select(l => l.Split('|')).ToDictionary(p => p[0]);
            foreach (string label in Lines(classes))
            {
                m_templates[label] = Normalise(templates[label].Skip(1).Select(s => s.Split(' ').Select(p =>
                {
                    string[] xy = p.Split(',');
                    return new Vector2(float.Parse(xy[0]), float.Parse(xy[1]));
                }).ToList()).ToList());
            }
            Debug.Log("[TensorRun] model loaded with " + m_templates.Count + " classes");
        }

        public void Infer(double[] data, int n)
        {
            List<List<Vector2>> strokes = new List<List<Vector2>> { new List<Vector2>() };
            Vector2 point = Vector2.zero;
            for (int i = 0; i + 2 < data.Length; i += 3)
            {
                point += new Vector2((float)data[i], (float)data[i + 1]);
                strokes[strokes.Count - 1].Add(point);
                if (data[i + 2] == 1)
                {
                    strokes.Add(new List<Vector2>());
                }
            }
            strokes.RemoveAll(s => s.Count == 0);
            var best = new object[0];
            if (strokes.Count > 0)
            {
                List<Vector2> drawing = Normalise(strokes);
                var ranked = m_templates.Select(t => new { name = t.Key, d = Distance(drawing, t.Value) }).OrderBy(r => r.d).ToList();
                double sum = ranked.Sum(r => Math.Exp((ranked[0].d - r.d) / TEMPERATURE));
                best = ranked.Take(n).Select(r => new { r.name, prob = Math.Round(Math.Exp((ranked[0].d - r.d) / TEMPERATURE) / sum, 4) }).ToArray();
            }
            UnityPlayer.UnitySendMessage("AndroidTensorFlowJavaConnector", "receiveInferResult", JsonConvert.SerializeObject(best));
        }

        // Moves the drawing to its bounding box corner, scales it uniformly to a unit box and spreads SAMPLES points along its strokes.
        private static List<Vector2> Normalise(List<List<Vector2>> strokes)
        {
            List<Vector2> all = strokes.SelectMany(s => s).ToList();
            Vector2 min = new Vector2(all.Min(p => p.x), all.Min(p => p.y));
            float size = Math.Max(Math.Max(all.Max(p => p.x) - min.x, all.Max(p => p.y) - min.y), 1e-6f);
            List<float[]> lengths = strokes.Select(Lengths).ToList();
            float total = Math.Max(lengths.Sum(l => l[l.Length - 1]), 1e-6f);
            List<Vector2> points = new List<Vector2>();
            for (int s = 0; s < strokes.Count; s++)
            {
                List<Vector2> stroke = strokes[s];
                float[] upTo = lengths[s];
                float length = upTo[upTo.Length - 1];
                int count = Math.Max(1, (int)Math.Round(SAMPLES * length / total));
                for (int j = 0, i = 0; j <= count; j++)
                {
                    float at = length * j / count;
                    while (i < stroke.Count - 2 && upTo[i + 1] < at)
                    {
                        i++;
                    }
                    Vector2 a = stroke[i], b = stroke[Math.Min(i + 1, stroke.Count - 1)];
                    float seg = Vector2.Distance(a, b), f = seg > 0 ? (at - upTo[i]) / seg : 0;
                    points.Add((a + (b - a) * Math.Min(f, 1f) - min) / size);
                }
            }
            return points;
        }

        // The length of a stroke up to each of its points.
        private static float[] Lengths(List<Vector2> stroke)
        {
            float[] lengths = new float[stroke.Count];
            for (int i = 1; i < stroke.Count; i++)
            {
                lengths[i] = lengths[i - 1] + Vector2.Distance(stroke[i - 1], stroke[i]);
            }
            return lengths;
        }

        // Mean distance from each point to the nearest point of the other set, both ways.
        private static double Distance(List<Vector2> a, List<Vector2> b)
        {
            return (a.Average(p => b.Min(q => Vector2.Distance(p, q))) + b.Average(p => a.Min(q => Vector2.Distance(p, q)))) / 2;
        }
    }
}
