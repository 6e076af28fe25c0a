/*
 * Holds the prefab, sprite and color references for the scene, and gives out tile sprites by shape
 * type. Init must run before GetSprite, because it builds the shape-type lookup that GetSprite
 * reads from. Each call to GetSprite moves a counter forward by one, so repeated calls cycle
 * through a type's sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using EVROVIA.Six;
using Six.Data;


public class AssetsController : Singleton<AssetsController>
{
	public GameObject BLOCK;
	public GameObject SINGLE;
	public GameObject HORIZONTAL2;
	public GameObject HORIZONTAL3;
	public GameObject HORIZONTAL4;
	public GameObject HORIZONTAL5;
	public GameObject VERTICAL2;
	public GameObject VERTICAL3;
	public GameObject VERTICAL4;
	public GameObject VERTICAL5;
	public GameObject L3_LEFT_TOP;
	public GameObject L3_RIGHT_TOP;
	public GameObject L3_LEFT_BOT;
	public GameObject L3_RIGHT_BOT;

	public GameObject L4_LEFT_TOP;
	public GameObject L4_RIGHT_TOP;
	public GameObject L4_LEFT_BOT;
	public GameObject L4_RIGHT_BOT;
	public GameObject L4_HOR_LEFT_TOP;
	public GameObject L4_HOR_RIGHT_TOP;
	public GameObject L4_HOR_LEFT_BOT;
	public GameObject L4_HOR_RIGHT_BOT;

	public GameObject L5_LEFT_TOP;
	public GameObject L5_RIGHT_TOP;
	public GameObject L5_LEFT_BOT;
	public GameObject L5_RIGHT_BOT;

	public GameObject Z4_LEFT_BOT;
	public GameObject Z4_LEFT_TOP;
	public GameObject Z4_HOR_LEFT_TOP;
	public GameObject Z4_HOR_LEFT_BOT;

	public GameObject Z5_LEFT_BOT;
	public GameObject Z5_LEFT_TOP;
	public GameObject Z5_HOR_LEFT_TOP;
	public GameObject Z5_HOR_LEFT_BOT;

	public GameObject C5_BOT;
	public GameObject C5_TOP;
	public GameObject C5_LEFT;
	public GameObject C5_RIGHT;

	public GameObject SQUARE4;
   
	public GameObject ParticleExplosion1;
	public GameObject ParticleExplosion2;
	public GameObject ParticleExplosion3;
	public GameObject ParticleExplosion4;
	public GameObject ParticleExplosion5;
	public GameObject ParticleExplosionSquare;
	public GameObject ParticleHexagon;

	public GameObject PointText;
	public GameObject AchievementPrefab;

	public Sprite[] HexagonList;

	public GameObject NotEnoughText;

	public Color[] ParticleColors;

	public Color HexaColor;


	public SixBlockSprite[] TileSprites;

	/// <summary>
	/// Filled by Init, with one entry per ShapeType. If two TileSprites entries share a type, the
	/// later one wins.
	/// </summary>
	private Dictionary<ShapeType, SixBlockSprite> dictSpriteByType;

	/// <summary>
	/// One counter shared by every shape type, so the sprite a type gets depends on earlier calls
	/// for other types.
	/// </summary>
	public int IndexSprite;



	private void Start()
	{
		
	}
	public void Init()
	{
		dictSpriteByType = new Dictionary<ShapeType, SixBlockSprite>();
		for (int i = 0; i < TileSprites.Length; i++)
		{
			dictSpriteByType[TileSprites[i].ShapeType] = TileSprites[i];
		}
	}
	

	/// <summary>
	/// Throws if Init has not run or the type has no entry, and divides by zero if the type's
	/// Sprites array is empty. For example, with IndexSprite 2 and three sprites, the counter
	/// becomes 3, wraps to 3 % 3 = 0, and Sprites[0] is returned.
	/// </summary>
	public Sprite GetSprite(ShapeType type)
	{
		IndexSprite++;
		SixBlockSprite newBlockSp = dictSpriteByType[type];

		IndexSprite = IndexSprite % newBlockSp.Sprites.Length;
		return newBlockSp.Sprites[IndexSprite];


	}
}
