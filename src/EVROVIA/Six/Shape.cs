/*
 * Builds a piece from its ShapeType: the constructor fetches the cell map, and CreateObject spawns
 * the type's prefab, gives it the sprite from AssetsController and links the Cells found under it
 * back to this shape. CreateObject has to run before SetBlockParent, SetLocalPosition, SetColor,
 * SetReverseColor or SetRecycle, since each of them dereferences TransformShape. SetBlockParent
 * both reparents the object and records the block whose ShapesList SetRecycle later leaves.
 */
using UnityEngine;
using Six.Data;

namespace EVROVIA.Six
{
    /// <summary>
    /// One piece of a block: its type, its cell map and the pooled object that shows it.
    /// </summary>
    public class Shape
    {
        public ShapeType Type;
        public int[,] Map;
        public Transform TransformShape;
        public Color ColorShape;
        public int IndexSprite;

        /// <summary>
        /// Set only by SetBlockParent and null until then, in which case SetRecycle just recycles
        /// the object.
        /// </summary>
        private Block block;

        public Shape(ShapeType type)
        {
            Type = type;
            Map = ShapeTypeUtil.GetShapeMap(type);
        }

        /// <summary>
        /// Counts the map entries equal to 1, so any other value is empty; a map {{1,1,0},{0,1,0}}
        /// gives 3.
        /// </summary>
        public int GetCountInShape()
        {
            int count = 0;
            for (int i = 0; i < Map.GetLength(0); i++)
            {
                for (int j = 0; j < Map.GetLength(1); j++)
                {
                    if (Map[i, j] == 1)
                        count++;
                }
            }
            return count;
        }

        public void CreateObject()
        {
            GameObject shapeObject = ShapeTypeUtil.GetShapeMapPrefab(Type).Spawn();
            TransformShape = shapeObject.transform;

            AssetsController assets = Singleton<AssetsController>.Instance;
            shapeObject.GetComponent<SpriteRenderer>().sprite = assets.GetSprite(Type);
            // GetSprite has just moved the shared counter to the index of the sprite it returned.
            IndexSprite = assets.IndexSprite;

            Cell[] cells = shapeObject.GetComponentsInChildren<Cell>();
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i].shape = this;
            }
        }

        public void SetBlockParent(Block block)
        {
            this.block = block;
            TransformShape.SetParent(block.TransformBlock);
        }

        public void SetLocalPosition(Vector3 localPos)
        {
            TransformShape.localPosition = localPos;
        }

        public void SetColor(Color color)
        {
            ColorShape = color;
            Cell[] cells = TransformShape.GetComponentsInChildren<Cell>();
            for (int i = 0; i < cells.Length; i++)
            {
                GameObject[] inners = cells[i].InnerColorObjects;
                for (int j = 0; j < inners.Length; j++)
                {
                    inners[j].GetComponent<SpriteRenderer>().color = color;
                }
            }
        }

        public void SetReverseColor()
        {
            // Inverts each channel and keeps alpha: (0.96, 0.62, 0.45) becomes (0.04, 0.38, 0.55).
            // SetColor overwrites ColorShape, so a second call brings back the first color.
            SetColor(new Color(1f - ColorShape.r, 1f - ColorShape.g, 1f - ColorShape.b, ColorShape.a));
        }

        /// <summary>
        /// Leaves the block's list and hands the object back to the pool.
        /// </summary>
        public void SetRecycle()
        {
            if (block != null)
                block.ShapesList.Remove(this);
            TransformShape.gameObject.Recycle();
        }
    }
}
