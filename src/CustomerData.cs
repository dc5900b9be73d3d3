/*
 * Asset, created from the Canvas/Customer menu, holding one customer's reaction sprites, level,
 * dialog lists, strictness value and strike count.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Canvas/Customer", order = 1)]
public class CustomerData : ScriptableObject
{
    public Sprite notTopGuess, notGoodEnough, moreStrikesImage, successImage, thinkingImage, initialImage, offerTakenImage, perfectTakenImage;
    public int level;
	public DialogList[] dialogOptions;
	public float stricness;
    public int nStrikes;
}
