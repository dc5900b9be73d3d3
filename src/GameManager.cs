/*
 * Publishes the most recently awakened instance through a static property and loads the
 * recognition model and its class list from Android asset paths in Awake. Because every Awake in a
 * scene runs before any Start, the model is loaded before other scripts start.
 */
using UnityEngine;
using UI;

public class GameManager : MonoBehaviour
{
    #region attributes

    private static GameManager s_instance;
    private int m_gallerySize;

    #endregion

    public static GameManager Instance { get { return s_instance; } }

    private void Awake()
    {
        // No duplicate check is made, so the last instance to wake replaces the reference.
        s_instance = this;
        TensorFlow.TensorModel.loadModel("file:///android_asset/quickdraw_frozen_long_blacklist_strip_transformed.pb", "file:///android_asset/classes.txt");
    }

    // Use this for initialization
    void Start()
	{
    }
}
