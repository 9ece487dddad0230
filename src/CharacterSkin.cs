/*
 * One skin of a pilot: the Spine skin name (also shown as its title), its price, whether it
 * starts unlocked, and the image its button shows.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterSkin
{
    public string skin;
    public int cost;
    public bool defaultUnlocked;
    public Sprite image;
}
