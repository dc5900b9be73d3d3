/*
 * Places itself over a customise button, gives that button the FTUE object, and forwards its own
 * press to the button's customise handler.
 */
using UnityEngine;

public class CustomiseFTUE : MonoBehaviour
{
    private CustomiseButton m_button;

    public void Init(GameObject button, GameObject ftueObject)
    {
        m_button = button.GetComponent<CustomiseButton>();
        m_button.SetFTUEObject(ftueObject);
        transform.position = button.transform.position;
    }

    public void OnPressed()
    {
        m_button.OnCustomisePressed();
    }
}
