/*
 * Runs a computer opponent that redraws stored drawings stroke by stroke. It stops partway through
 * each drawing at a random point, then either scores or skips. StartDrawing must run first to set
 * the AI control, the opponent slot and the ink colour. Drawing only begins when
 * GameEvents.GameStarted fires, and StopDrawing halts it and blocks later starts until
 * StartDrawing runs again. For each word, DrawWords draws through DrawUntilDecision and may clear
 * and redraw. It then scores or waits, clears the strokes and advances the word index that
 * DrawingDataParse reads through m_config.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AIControl = DrawItServerObject.DrawItGameSettings.AISettings.AIControl;

public class AutoDrawingPlayer : MonoBehaviour
{
    /// <summary>
    /// Passed by ref to DrawingDataParse.GetData so the parser sees which word this player is on;
    /// DrawWords increments currentWordIndex after each word.
    /// </summary>
    public struct PlayerConfig
    {
        public int currentWordIndex;
    }

    // Drawing speed in units of the drawings' 0-255 box per second.
    private const float DRAW_SPEED = 150f;
    /// <summary>
    /// Maps drawing units to world units: a point at (200, 100) lands 100 to the right of the
    /// transform position and 50 below it.
    /// </summary>
    private const float DRAW_SCALE = 0.5f;

    [SerializeField] private Image m_characterImage;

    private PlayerConfig m_config;
    private AIControl m_control;
    private ScoreCounter m_scoreCounter;
    /// <summary>
    /// 1-based position in OpponentManager.m_players, or 0 when there is no manager or this player
    /// is not in the list (IndexOf's -1 plus one); passed to GameScores.AddAIScore.
    /// </summary>
    private int m_opponent;
    private Color m_color = Color.black;
    /// <summary>
    /// Set by StopDrawing and cleared by StartDrawing; while it is set, a GameStarted event does
    /// not start drawing.
    /// </summary>
    private bool m_stopped;
    private readonly List<LineRenderer> m_lines = new List<LineRenderer>();

    private void Awake()
    {
        m_scoreCounter = GetComponentInChildren<ScoreCounter>();
        GameEvents.GameStarted += HandleGameStarted;
    }

    private void OnDestroy()
    {
        GameEvents.GameStarted -= HandleGameStarted;
    }

    public void StartDrawing(AIControl control)
    {
        m_control = control;
        m_stopped = false;
        m_config.currentWordIndex = 0;
        OpponentManager manager = FindObjectOfType<OpponentManager>();
        m_opponent = manager ? manager.m_players.IndexOf(this) + 1 : 0;
        if (DrawItGameSettingsManager.Instance.GetGameSettings().characterSettings.aiDrawInColor)
        {
            // A colour is picked once per StartDrawing call; otherwise the previous colour stays,
            // which is black at first.
            m_color = Random.ColorHSV();
        }
    }

    public void SetCharacter(CharacterThemeAccessor character)
    {
        if (character != null)
        {
            m_characterImage.sprite = character.m_characterThumbSmall;
            m_characterImage.SetNativeSize();
        }
    }

    public void StopDrawing()
    {
        m_stopped = true;
        StopAllCoroutines();
    }

    private void HandleGameStarted()
    {
        if (m_control != null && !m_stopped)
        {
            // Stops any earlier DrawWords loop so that a repeated GameStarted never runs two
            // drawing loops at once.
            StopAllCoroutines();
            StartCoroutine(DrawWords());
        }
    }

    private IEnumerator DrawWords()
    {
        yield return new WaitForSeconds(m_control.startDelay);
        // Has no exit of its own; only StopDrawing or a later GameStarted ends it.
        while (true)
        {
            DataSet data = DrawingDataParse.Instance.GetData(ref m_config);
            yield return DrawUntilDecision(data);
            // With a percentageToClear of 25, about a quarter of words are cleared and redrawn
            // with another drawing of the same word, or with the same drawing when none is
            // returned.
            if (Random.Range(0f, 100f) < m_control.percentageToClear)
            {
                ClearLines();
                yield return DrawUntilDecision(DrawingDataParse.Instance.GetNewDrawingForWord(data) ?? data);
            }
            if (Random.Range(0f, 100f) < m_control.percentageToSkip)
            {
                yield return new WaitForSeconds(m_control.skipDelay);
            }
            else
            {
                GameScores.AddAIScore(m_opponent);
                if (m_scoreCounter)
                {
                    m_scoreCounter.GiveScore();
                }
                yield return new WaitForSeconds(m_control.endDelay);
            }
            ClearLines();
            m_config.currentWordIndex++;
        }
    }

    private IEnumerator DrawUntilDecision(DataSet data)
    {
        // Counts all points, picks a stop point between decisionMinPercent and decisionMaxPercent
        // of them, and draws until that many are placed: 40 points at 50 to 75 percent stops after
        // 20 to 30.
        int total = 0;
        foreach (List<List<float>> stroke in data.drawing)
        {
            // stroke[0] holds the x values and stroke[1] the y values, so the x count is the
            // stroke's point count.
            total += stroke[0].Count;
        }
        float decision = total * Random.Range(m_control.decisionMinPercent, m_control.decisionMaxPercent) / 100f;
        int drawn = 0;
        for (int s = 0; s < data.drawing.Count; s++)
        {
            if (s > 0)
            {
                yield return new WaitForSeconds(m_control.strokeDelay);
            }
            LineRenderer line = new GameObject("Stroke", typeof(LineRenderer)).GetComponent<LineRenderer>();
            line.transform.SetParent(transform, false);
            line.startColor = line.endColor = m_color;
            m_lines.Add(line);

            List<float> xs = data.drawing[s][0];
            List<float> ys = data.drawing[s][1];
            for (int p = 0; p < xs.Count; p++)
            {
                if (p > 0)
                {
                    float length = Vector2.Distance(new Vector2(xs[p - 1], ys[p - 1]), new Vector2(xs[p], ys[p]));
                    // The wait grows with segment length: a 75-unit segment with timeMultiplier 1
                    // waits 0.5 seconds at 150 units per second.
                    yield return new WaitForSeconds(length / DRAW_SPEED * m_control.timeMultiplier);
                }
                line.positionCount = p + 1;
                line.SetPosition(p, transform.position + new Vector3(xs[p], -ys[p], 0) * DRAW_SCALE);
                // drawn counts across all strokes; a decision of 0 still places one point, and a
                // decision above the total draws every stroke in full.
                if (++drawn >= decision)
                {
                    yield break;
                }
            }
        }
    }

    /// <summary>
    /// Destroys every stroke made since the last clear and empties the list, so the next drawing
    /// starts blank.
    /// </summary>
    private void ClearLines()
    {
        foreach (LineRenderer line in m_lines)
        {
            Destroy(line.gameObject);
        }
        m_lines.Clear();
    }
}
