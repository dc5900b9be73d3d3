/*
 * A component whose Start and Update are empty, so attaching it changes no behaviour.
 */
using UnityEngine;

public class GamePlayHelpButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
