/*
 * Models one block as a grid of rows by cols cells, where 0 is empty and 1 is taken, and fills it
 * with shapes. Each shape is placed at the first free spot, scanning row by row and left to right.
 * When a shape is placed, its cells are written into MapBlock, its object is created and parented,
 * and it gets a position and a gradient color. Saved shapes can also be rebuilt directly from a
 * DataBlock. SetRecycle removes the block from its controller, recycles every shape and returns
 * the block's own object to the pool.
 */
using System;
using System.Collections.Generic;
using EVROVIA.Six;
using UnityEngine;

[Serializable]
public class Block
{
    public int rows;
    public int cols;
    public int[,] MapBlock;

    public Transform TransformBlock;

    public Vector3 BlockPos;

    public List<Shape> ShapesList;

    public GameController BlockListController;

    public SettingConfig Setting;
    public int indexRow;
    public Block(int rowsBlock, int colsBlock, SettingConfig SettingGame, int indexRowGame)
    {
        this.rows = rowsBlock;
        this.cols = colsBlock;
        MapBlock = new int[rows, cols];
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < cols; j++)
            {
                this.MapBlock[i, j] = 0;
            }
        }
        // The visual root comes from the object pool rather than being instantiated, which is why
        // SetRecycle returns it with Recycle.
        GameObject BlockObject = AssetsController.Instance.BLOCK.Spawn(Vector3.zero, Quaternion.identity);
        TransformBlock = BlockObject.GetComponent<Transform>();

        this.ShapesList = new List<Shape>();
        this.Setting = SettingGame;
        this.indexRow = indexRowGame;
    }

    public void SetLocalPosition(Vector3 localPos)
    {
        BlockPos = localPos;
        TransformBlock.localPosition = BlockPos;
    }

    private int getNullPointCountInBlock()
    {
        int NullCount = 0;
        for (int i = 0; i < MapBlock.GetLength(0); i++)
        {
            for (int j = 0; j < MapBlock.GetLength(1); j++)
            {
                if (MapBlock[i, j] == 0)
                    NullCount += 1;
            }
        }
        return NullCount;
    }

    /// <summary>
    /// Keeps drawing random shape types until no empty cells remain. A type is tried only if its
    /// cell count fits the remaining empty count. A shape that fits by count but finds no position
    /// is not added, and the empty count stays the same for the next draw.
    /// </summary>
    public void AddFullRandomShapeIntoBlock()
    {
        int NullCount = getNullPointCountInBlock();

        while (NullCount > 0)
        {
            Six.Data.ShapeType typeSp = Six.Data.ShapeTypeUtil.GetRandom();
            Shape newShape = new Shape(typeSp);
            if (newShape.GetCountInShape() <= NullCount)
            {
                addNewShapeInToBlockArray(newShape);
                NullCount = getNullPointCountInBlock();
                if (NullCount == 0)
                    break;
            }
        }
    }

    /// <summary>
    /// If no position fits, the shape is never created or added to ShapesList.
    /// </summary>
    public void AddShapeWithTypeIntoBlock(Six.Data.ShapeType type)
    {
        Shape newShape = new Shape(type);
        addNewShapeInToBlockArray(newShape);
    }

    /// <summary>
    /// Rebuilds shapes from saved position, color and rotation. MapBlock is not updated here. The
    /// Rigidbody2D is made non-kinematic so physics moves these shapes. The color is built from r,
    /// g and b only, so alpha is 1.
    /// </summary>
    public void AddShapeListIntoBlock(Six.Data.DataBlock dataBlock)
    {

        for(int i = 0; i < dataBlock.ShapeList.Count; i ++)
        {
            Six.Data.ShapeType type = dataBlock.ShapeList[i].Type;
            Shape newShape = new Shape(type);
            newShape.CreateObject();
            ShapesList.Add(newShape);

            newShape.SetBlockParent(this);
            

            newShape.SetLocalPosition(new Vector3(dataBlock.ShapeList[i].LocalPos.x, dataBlock.ShapeList[i].LocalPos.y, dataBlock.ShapeList[i].LocalPos.z));
            newShape.SetColor(new Color(dataBlock.ShapeList[i].ColorShape.r, dataBlock.ShapeList[i].ColorShape.g, dataBlock.ShapeList[i].ColorShape.b));
            newShape.TransformShape.eulerAngles = new Vector3(dataBlock.ShapeList[i].Angle.x, dataBlock.ShapeList[i].Angle.y,dataBlock.ShapeList[i].Angle.z);
            newShape.TransformShape.GetComponent<Rigidbody2D>().isKinematic = false;
        }
    }

   
    /// <summary>
    /// Copies only the shape's nonzero cells, offset by p, where x is the column and y is the row.
    /// The cells are written without bounds checks, so canAddInBlock must pass first.
    /// </summary>
    private void addNewMapIntoPointInBlock(int[,] map, Point p)
    {
        for (int i = 0; i < map.GetLength(0); i++)
        {
            for (int j = 0; j < map.GetLength(1); j++)
            {
                if (map[i, j] == 0)
                    continue;
                MapBlock[i + p.y, j + p.x] = map[i, j];
            }
        }
    }

    /// <summary>
    /// Rejects a shape that would overflow the grid, or that would put one of its taken cells on a
    /// cell already set to 1.
    /// </summary>
    private bool canAddInBlock(int[,] shapeMap, Point p)
    {
        int row = shapeMap.GetLength(0);
        int col = shapeMap.GetLength(1);

        if (p.y + row > this.rows)
            return false;

        if (p.x + col > this.cols)
            return false;

        for (int i = 0; i < shapeMap.GetLength(0); i++)
        {
            for (int j = 0; j < shapeMap.GetLength(1); j++)
            {
                if (MapBlock[i + p.y, j + p.x] == 1 && shapeMap[i, j] == 1)
                    return false;
            }
        }

        return true;
    }
    /// <summary>
    /// Tries only anchor points that are empty themselves, and returns after the first placement
    /// that fits.
    /// </summary>
    private void addNewShapeInToBlockArray(Shape shape)
    {
        int row = shape.Map.GetLength(0);
        int col = shape.Map.GetLength(1);

        for (int i = 0; i < this.rows; i++)
        {
            for (int j = 0; j < this.cols; j++)
            {
                if (MapBlock[i, j] == 0)
                {
					Point p = new Point(){x=j, y=i};
                    if (canAddInBlock(shape.Map, p))
                    {
                        addNewMapIntoPointInBlock(shape.Map, p);
                        shape.CreateObject();
                        ShapesList.Add(shape);

                        shape.SetBlockParent(this);

                        SetShapePosInBlocks(shape, p);
                        SetShapeColorInBlock(shape, p);

                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Chooses the color band that indexRow falls in and blends it toward the next band, with the
    /// last band blending back to GameColors[0]. A boundary row matches two bands and the later one
    /// wins. For example, with RowsPerColor 5, row 5 goes to band 1. If no band matches, both
    /// colors stay white. RowsPerColor must not be zero.
    /// </summary>
    private void SetShapeColorInBlock(Shape shape, Point point)
    {
        Color color1 = Color.white;
        Color color2 = Color.white;

        for (int i = 0; i < Setting.GameColors.Length; i++)
        {
            if (indexRow >= i * Setting.RowsPerColor && indexRow <= (i + 1) * Setting.RowsPerColor)
            {
                color1 = Setting.GameColors[i];
                if (i == Setting.GameColors.Length - 1)
                {
                    color2 = Setting.GameColors[0];
                }
                else
                {
                    color2 = Setting.GameColors[i + 1];
                }
            }
        }

        // With RowsPerColor 5, indexRow 7 and x 1, the blend point is (2 + 1) / 5 = 0.6. This
        // blends across rows and also shifts to the right by column.
        float time = (float)((indexRow % Setting.RowsPerColor) + point.x) / Setting.RowsPerColor;

        Color colorGradient = GetColorGradient(color1, color2, time);
        shape.SetColor(colorGradient);
    }

    private Color GetColorGradient(Color color1, Color color2, float time)
    {
        Gradient grad = new Gradient();
        GradientColorKey[] colorKeys = new GradientColorKey[2];
        colorKeys[0].color = color1;
        colorKeys[0].time = 0.0f;
        colorKeys[1].color = color2;
        colorKeys[1].time = 1.0f;

        GradientAlphaKey[] alphaKeys = new GradientAlphaKey[2];
        alphaKeys[0].alpha = 1.0f;
        alphaKeys[0].time = 0.0f;
        alphaKeys[1].alpha = 1.0f;
        alphaKeys[1].time = 1.0f;
        grad.SetKeys(colorKeys, alphaKeys);
        return grad.Evaluate(time);
    }

    /// <summary>
    /// Places the shape at the center of its footprint. Each cell is 0.5 units, the block is
    /// centered on its origin, and the y axis points down the rows. For example, with 4 cols the
    /// width is 2, and a 2-column shape at x 1 gets posX = -1 + (1 + 3) * 0.25 = 0.
    /// </summary>
    private void SetShapePosInBlocks(Shape shape, Point point)
    {
        int[,] map = shape.Map;
        int rowMap = map.GetLength(0);
        int colMap = map.GetLength(1);

        float baseSize = 0.5f;

        float widthBlock = cols * baseSize;

        float heightBlock = rows * baseSize;

        float posX = -widthBlock / 2 + (point.x + (colMap + point.x)) * baseSize / 2;
        float posY = heightBlock / 2 - (point.y + rowMap + point.y) * baseSize / 2;
        shape.SetLocalPosition(new Vector3(posX, posY));
		
    }

    /// <summary>
    /// Recycles the shapes from last to first, then empties the list.
    /// </summary>
    private void ClearAllShapes()
    {
        if (this.ShapesList != null && this.ShapesList.Count > 0)
        {
            int index = this.ShapesList.Count;
            while (index > 0)
            {
                this.ShapesList[index - 1].SetRecycle();
                index -= 1;
                if (index == 0)
                    break;
            }
            this.ShapesList.Clear();
        }
    }

    /// <summary>
    /// Removes the block from the controller's list before the shapes and the block object are
    /// recycled.
    /// </summary>
    public void SetRecycle()
    {
        if (BlockListController != null)
            BlockListController.RemoveThisBlockFromList(this);
        ClearAllShapes();
        if (TransformBlock != null && TransformBlock.gameObject != null)
            TransformBlock.gameObject.Recycle();
    }
}
