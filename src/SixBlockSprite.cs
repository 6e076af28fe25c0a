/*
 * Asset that pairs a ShapeType with an array of its sprites.
 */
using UnityEngine;
using Six.Data;

public class SixBlockSprite : ScriptableObject
{
    public ShapeType ShapeType;
    public Sprite[] Sprites;
}
