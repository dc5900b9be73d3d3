/*
 * Records mouse strokes while the primary button is held and draws each one as a world-space
 * LineRenderer, sending events when a stroke starts and ends. OnProcessDrawing normalizes all
 * strokes, simplifies them, and passes per-point offsets with end-of-stroke flags to
 * TensorModel.Infer. Start may hide the pencil or add the equipped character's pencil visuals.
 */
using System.Collections.Generic;
using Core.Utils;
using UnityEngine;

public class DrawingArea : MonoBehaviour
{
    private const double SIMPLIFY_TOLERANCE = 2.0;
    private const float BOX_SIZE = 255f;
    private const int NUMBER_OF_GUESSES = 5;

    [SerializeField] private DrawingPencil m_pencil;

    private readonly List<List<Vector2>> m_strokes = new List<List<Vector2>>();
    private readonly List<LineRenderer> m_lines = new List<LineRenderer>();
    private List<Vector2> m_stroke;
    private LineRenderer m_line;
    private bool m_enabled = true;
    private bool m_drawing;

    public bool Enabled
    {
        get { return m_enabled; }
        set
        {
            m_enabled = value;
            // Turning drawing off in the middle of a stroke ends that stroke, so the
            // finished-stroke event still pairs with the started one.
            if (!value && m_drawing)
            {
                EndStroke();
            }
        }
    }

    private void Start()
    {
        if (!m_pencil)
        {
            return;
        }
        // When the settings turn pencils off, the pencil object is hidden and no character pencil
        // is added.
        if (!DrawItGameSettingsManager.Instance.GetGameSettings().characterSettings.showPencilInGame)
        {
            m_pencil.gameObject.SetActive(false);
            return;
        }
        CharacterThemeAccessor character = MonoSingleton<DrawItThemeUtils>.Instance.GetCurrentlyEquippedCharacter();
        if (character != null && character.m_prefabPencil)
        {
            Instantiate(character.m_prefabPencil, m_pencil.m_visuals.transform);
        }
    }

    private void Update()
    {
        if (!m_enabled)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // The stroke's point list and line are created by the first AddPoint call, not here.
            m_drawing = true;
            GameEvents.SendStartedStrokeEvent();
        }
        if (!m_drawing)
        {
            return;
        }
        if (!Input.GetMouseButton(0))
        {
            EndStroke();
        }
        else
        {
            AddPoint(Input.mousePosition);
        }
    }

    private void AddPoint(Vector3 position)
    {
        if (m_stroke == null)
        {
            m_stroke = new List<Vector2>();
            m_strokes.Add(m_stroke);
            m_line = new GameObject("Stroke", typeof(LineRenderer)).GetComponent<LineRenderer>();
            m_line.transform.SetParent(transform, false);
            m_lines.Add(m_line);
        }
        Vector2 point = position;
        // Skips a point equal to the previous one, such as from an unmoving held pointer, so the
        // line gets no zero-length segments.
        if (m_stroke.Count > 0 && m_stroke[m_stroke.Count - 1] == point)
        {
            return;
        }
        m_stroke.Add(point);
        // Points are kept in screen pixels for processing; only the drawn line uses world space,
        // flattened to z 0.
        Vector3 world = Camera.main.ScreenToWorldPoint(position);
        world.z = 0;
        m_line.positionCount = m_stroke.Count;
        m_line.SetPosition(m_stroke.Count - 1, world);
    }

    private void EndStroke()
    {
        m_drawing = false;
        m_stroke = null;
        GameEvents.SendFinishedStrokeEvent();
    }

    public void ClearDrawing()
    {
        foreach (LineRenderer line in m_lines)
        {
            if (line)
            {
                Destroy(line.gameObject);
            }
        }
        m_lines.Clear();
        m_strokes.Clear();
        m_stroke = null;
    }

    public void HidePencil()
    {
        if (m_pencil)
        {
            m_pencil.CorrectGuessHidePencil();
        }
    }

    public void OnProcessDrawing()
    {
        if (m_strokes.Count == 0)
        {
            return;
        }
        Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
        Vector2 max = new Vector2(float.MinValue, float.MinValue);
        foreach (List<Vector2> stroke in m_strokes)
        {
            foreach (Vector2 p in stroke)
            {
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
            }
        }
        // A single uniform scale fits the larger side into BOX_SIZE and keeps the aspect ratio;
        // for example, a 510 by 100 drawing is scaled by 0.5. A side under 1 pixel counts as 1, so
        // a lone dot does not divide by zero.
        float scale = BOX_SIZE / Mathf.Max(Mathf.Max(max.x - min.x, max.y - min.y), 1f);

        List<double> data = new List<double>();
        Vector2 last = Vector2.zero;
        foreach (List<Vector2> stroke in m_strokes)
        {
            // Strokes are simplified after scaling, so SIMPLIFY_TOLERANCE is measured in units of
            // the 255 box.
            IList<Vector2> points = DouglasPeucker.DouglasPeuckerReduction(stroke.ConvertAll(p => (p - min) * scale), SIMPLIFY_TOLERANCE);
            for (int i = 0; i < points.Count; i++)
            {
                // Each point is stored as its 0..1 offset from the previous point, carried across
                // strokes, followed by 1 on a stroke's last point and 0 otherwise. Example:
                // (0.2,0.3) then (0.5,0.3) gives 0.2, 0.3, 0, 0.3, 0, 1.
                Vector2 p = points[i] / BOX_SIZE;
                data.Add(p.x - last.x);
                data.Add(p.y - last.y);
                data.Add(i == points.Count - 1 ? 1 : 0);
                last = p;
            }
        }
        TensorFlow.TensorModel.Infer(data.ToArray(), NUMBER_OF_GUESSES);
    }
}
