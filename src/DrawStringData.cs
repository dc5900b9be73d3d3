/*
 * Rebuilds a drawing from JSON stroke data as LineRenderer children. DrawString parses an array of
 * strokes, where each stroke's first list holds x values and every later list is appended to the y
 * values. Redraw, through CleanUp, replaces the previous drawing with a fresh container flipped on
 * y. It then instantiates one line prefab per stroke and divides each coordinate by m_scale. xPos
 * and yPos are scratch buffers emptied after every stroke.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Holds a full drawing record; only drawing is filled in by DrawString.
/// </summary>
[System.Serializable]
public class DataSet
{
    public string word { get; set; }
    public string countrycode { get; set; }
    public string timestamp { get; set; }
    public bool recognized { get; set; }
    public string key_id { get; set; }
    public List<List<List<float>>> drawing { get; set; }
}

[System.Serializable]
public class Data
{
    public List<List<List<float>>> drawing;
}

public class DrawStringData : MonoBehaviour
{
    [SerializeField] GameObject m_line;
    [SerializeField] float m_scale;
    [SerializeField] Transform m_drawingContainer;
    List<float> xPos = new List<float>();
    List<float> yPos = new List<float>();
    DataSet m_dataSet;
    GameObject m_currentChild;

    public void DrawString(string input)
    {
        m_dataSet = new DataSet();
        m_dataSet.drawing = JsonConvert.DeserializeObject<List<List<List<float>>>>(input);
        Redraw();
    }

    /// <summary>
    /// Rewinds to position 0 so a reader starts at the first byte; the writer is left undisposed
    /// because disposing a StreamWriter also closes its stream.
    /// </summary>
    public static System.IO.Stream GenerateStreamFromString(string s)
    {
        var stream = new System.IO.MemoryStream();
        var writer = new System.IO.StreamWriter(stream);
        writer.Write(s);
        writer.Flush();
        stream.Position = 0;
        return stream;
    }

    private void CleanUp()
    {
        if (m_currentChild != null)
        {
            Destroy(m_currentChild);
        }

        xPos.Clear();
        yPos.Clear();

        m_currentChild = new GameObject();
        m_currentChild.name = "Drawing";
        m_currentChild.transform.SetParent(m_drawingContainer);
        // A y scale of -1 mirrors the whole drawing vertically.
        m_currentChild.transform.localScale = new Vector3(1, -1, 1);
        m_currentChild.transform.localPosition = Vector3.one;
    }

    void Redraw()
    {
        GameObject line = null;

        CleanUp();

        for (int i = 0; i < m_dataSet.drawing.Count; i++)
        {
            line = Instantiate(m_line, m_currentChild.transform);

            for (int j = 0; j < m_dataSet.drawing[i].Count; j++)
            {
                for (int k = 0; k < m_dataSet.drawing[i][j].Count; k++)
                {
                    if (j == 0)
                    {
                        // Coordinates are scaled down here, so 255 with m_scale 100 becomes 2.55.
                        xPos.Add(m_dataSet.drawing[i][j][k] / m_scale);
                    }
                    else
                    {
                        yPos.Add(m_dataSet.drawing[i][j][k] / m_scale);
                    }
                }
            }

            LineRenderer lineRenderer = line.GetComponent<LineRenderer>();
            // The point count follows the x list, and yPos is read at the same indexes, so each
            // stroke needs at least as many y values as x values.
            lineRenderer.positionCount = xPos.Count;
            for (int n = 0; n < xPos.Count; n++)
            {
                lineRenderer.SetPosition(n, new Vector2(xPos[n], yPos[n]));
            }

            // Resets the container to the origin, replacing the Vector3.one position set in
            // CleanUp.
            m_currentChild.transform.localPosition = new Vector3(0, 0, 0);
            xPos.Clear();
            yPos.Clear();
        }
    }
}
