using UnityEngine;

[CreateAssetMenu(menuName = "Theme/Word Pack")]
public class WordPackAccessor : ScriptableObject
{
    // Variables regarding the packs themselves
    public string serverName;
    public string localeKey;

    // Variables regarding display
    public Texture2D displayTexture;
}
