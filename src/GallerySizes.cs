/*
 * Asset holding a minimum and maximum time in seconds plus a list of galleries.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Canvas/GallerySizes", order = 1)]
public class GallerySizes : ScriptableObject
{
    public int minTimeSeconds, maxTimeSeconds;
    public Gallery[] galleries;
}
