/*
 * Maps each ShapeType to its cell layout, its prefab and its destruction effect, and picks shape
 * types at random. GetValues caches the enum's members once in a static array, and GetRandom
 * indexes into that array. GetShapeMap builds a fresh 0/1 grid per call, and GetShapeMapPrefab
 * reads prefab fields from the AssetsController singleton. PlayParticleShape spawns, places, tints
 * and restarts an effect at a shape's position. The three switch tables are independent, so a new
 * ShapeType member needs a case in each; without one, GetShapeMap and GetShapeMapPrefab return
 * null.
 */
using System;
using EVROVIA.Six;
using UnityEngine;


namespace Six.Data
{
    /// <summary>
    /// Used only through its static members; it keeps no instance state.
    /// </summary>
    public class ShapeTypeUtil
    {
        /// <summary>
        /// Lazily filled cache of the ShapeType members, shared by GetValues and GetRandom; it is
        /// null until the first GetValues call.
        /// </summary>
        private static ShapeType[] VALUES;

        /// <summary>
        /// Returns the cached array itself, not a copy, so a caller that writes into it changes
        /// what every later GetValues and GetRandom call sees.
        /// </summary>
        public static ShapeType[] GetValues()
        {
            if (VALUES == null)
            {
                // For an enum type, Enum.GetValues returns an array whose element type is that
                // enum, ordered by underlying value, so the as cast yields a ShapeType[].
                VALUES = Enum.GetValues(typeof(ShapeType)) as ShapeType[];
            }

            return VALUES;
        }

        /// <summary>
        /// Picks a ShapeType from the cached member list; the same array supplies both the upper
        /// bound and the lookup.
        /// </summary>
        public static ShapeType GetRandom()
        {
            // Passes 0 and the last valid index, Length - 1, as bounds and returns the member at
            // the drawn index. Whether the last member can be drawn depends on how
            // MathUtils.Random treats its upper bound.
            return GetValues()[MathUtils.Random(0, GetValues().Length - 1)];
        }


        /// <summary>
        /// Расстановка квадратиков формы (1 - рисовать квадратик, 0 - не рисовать квадратик)
        /// </summary>
        public static int[,] GetShapeMap(ShapeType shape)
        {
            // Each call returns a new array indexed [row, column], with rows in the order written.
            // GetLength(0) is the height and GetLength(1) the width; for L4_HOR_LEFT_TOP that is 2
            // by 3. The number of 1 cells matches the digit in the name, for example three for L3
            // and five for C5.
            switch (shape)
            {
                    // SINGLE is a 1×1 grid, the smallest map any case returns.
                    case ShapeType.SINGLE:
                        return new int[,]
                        {
                            {1}
                        };
                    // Straight pieces: HORIZONTALn is a single row of n cells and VERTICALn a
                    // single column of n rows, so for VERTICAL3 GetLength(0) is 3 and GetLength(1)
                    // is 1.
                    case ShapeType.HORIZONTAL2:
                        return new int[,]
                        {
                            {1, 1}
                        };
                    case ShapeType.HORIZONTAL3:
                        return new int[,]
                        {
                            {1, 1, 1}
                        };
                   case ShapeType.HORIZONTAL4:
                        return new int[,]
                        {
                            {1, 1, 1, 1}
                        };
                   case ShapeType.HORIZONTAL5:
                        return new int[,]
                        {
                            {1, 1, 1, 1, 1}
                        };
                    case ShapeType.VERTICAL2:
                        return new int[,]
                        {
                            {1},
                            {1}
                        };
                    case ShapeType.VERTICAL3:
                        return new int[,]
                        {
                            {1},
                            {1},
                            {1}
                        };
                    case ShapeType.VERTICAL4:
                        return new int[,]
                        {
                            {1},
                            {1},
                            {1},
                            {1}
                        };
                    case ShapeType.VERTICAL5:
                        return new int[,]
                        {
                            {1},
                            {1},
                            {1},
                            {1},
                            {1}
                        };
                    // The L3 variants are the 2×2 square with one corner cleared: top-left for
                    // RIGHT_TOP, bottom-left for RIGHT_BOT, bottom-right for LEFT_BOT and
                    // top-right for LEFT_TOP.
                    case ShapeType.L3_RIGHT_TOP:
                        return new int[,]
                        {
                            {0, 1},
                            {1, 1}
                        };
                     case ShapeType.L3_RIGHT_BOT:
                        return new int[,]
                        {
                            {1, 1},
                            {0, 1}
                        };
                     case ShapeType.L3_LEFT_BOT:         
                        return new int[,]
                        {
                            {1, 1},
                            {1, 0}
                        };
                     case ShapeType.L3_LEFT_TOP:
                        return new int[,]
                        {
                            {1, 0},
                            {1, 1}
                        };
                    // The L4 variants are three rows by two columns: one full column plus one
                    // extra cell in the top or bottom row of the other column.
                    case ShapeType.L4_LEFT_TOP:
                        return new int[,]
                        {
                            {1, 0},
                            {1, 0},
                            {1, 1}
                        };
                    case ShapeType.L4_RIGHT_TOP:
                        return new int[,]
                        {
                            {0, 1},
                            {0, 1},
                            {1, 1}
                        };
                    case ShapeType.L4_LEFT_BOT:
                        return new int[,]
                        {
                            {1, 1},
                            {1, 0},
                            {1, 0}
                        };
                    case ShapeType.L4_RIGHT_BOT:
                        return new int[,]
                        {
                            {1, 1},
                            {0, 1},
                            {0, 1}
                        };
                    // The L4_HOR variants lay that layout on its side: two rows by three columns,
                    // one full row plus a single cell at one end of the other row.
                    case ShapeType.L4_HOR_LEFT_TOP:
                        return new int[,]
                        {
                            {1, 0, 0},
                            {1, 1, 1}
                        };
                    case ShapeType.L4_HOR_RIGHT_TOP:
                        return new int[,]
                        {
                            {0, 0, 1},
                            {1, 1, 1}
                        };
                    case ShapeType.L4_HOR_LEFT_BOT:
                        return new int[,]
                        {
                            {1, 1, 1},
                            {1, 0, 0}
                        };
                    case ShapeType.L4_HOR_RIGHT_BOT:
                        return new int[,]
                        {
                            {1, 1, 1},
                            {0, 0, 1}
                        };
                    // The L5 variants are 3×3 grids made of one full row and one full column
                    // meeting at a corner; L5_LEFT_BOT, for example, fills the top row and the
                    // left column.
                    case ShapeType.L5_LEFT_BOT:
                        return new int[,]
                        {
                            {1, 1, 1},
                            {1, 0, 0},
                            {1, 0, 0}
                        };
                    case ShapeType.L5_RIGHT_TOP:
                        return new int[,]
                        {
                            {0, 0, 1},
                            {0, 0, 1},
                            {1, 1, 1}
                        };
                    case ShapeType.L5_LEFT_TOP:
                        return new int[,]
                        {
                            {1, 0, 0},
                            {1, 0, 0},
                            {1, 1, 1}
                        };
                    case ShapeType.L5_RIGHT_BOT:
                        return new int[,]
                        {
                            {1, 1, 1},
                            {0, 0, 1},
                            {0, 0, 1}
                        };
                    // Z4_LEFT_BOT and Z4_LEFT_TOP are two rows of two cells offset by one column;
                    // the Z4_HOR pair are the same pieces stood upright, three rows by two
                    // columns.
                    case ShapeType.Z4_LEFT_BOT:
                        return new int[,]
                        {
                            {0, 1, 1},
                            {1, 1, 0}
                        };
                    case ShapeType.Z4_LEFT_TOP:
                        return new int[,]
                        {
                            {1, 1, 0},
                            {0, 1, 1}
                        };
                    case ShapeType.Z4_HOR_LEFT_TOP:
                        return new int[,]
                        {
                            {1, 0},
                            {1, 1},
                            {0, 1}
                        };
                    case ShapeType.Z4_HOR_LEFT_BOT:
                        return new int[,]
                        {
                            {0, 1},
                            {1, 1},
                            {1, 0}
                        };
                    // The C5 variants are a 2×3 or 3×2 block with the middle cell of one outer
                    // edge cleared: bottom for C5_BOT, top for C5_TOP, left column for C5_LEFT and
                    // right column for C5_RIGHT.
                    case ShapeType.C5_BOT:
                        return new int[,]
                        {
                            {1, 1, 1},
                            {1, 0, 1}
                        };
                    case ShapeType.C5_TOP:
                        return new int[,]
                        {
                            {1, 0, 1},
                            {1, 1, 1}
                        };
                    case ShapeType.C5_LEFT:
                        return new int[,]
                        {
                            {1, 1},
                            {0, 1},
                            {1, 1}
                        };
                    case ShapeType.C5_RIGHT:
                        return new int[,]
                        {
                            {1, 1},
                            {1, 0},
                            {1, 1}
                        };
                    // The Z5 variants are 3×3: the Z5_LEFT pair fill the middle column plus two
                    // opposite corners, and the Z5_HOR pair fill the middle row plus two opposite
                    // corners.
                    case ShapeType.Z5_LEFT_BOT:
                        return new int[,]
                        {
                            {0, 1, 1},
                            {0, 1, 0},
                            {1, 1, 0}
                        };
                    case ShapeType.Z5_LEFT_TOP:
                        return new int[,]
                        {
                            {1, 1, 0},
                            {0, 1, 0},
                            {0, 1, 1}
                        };
                    case ShapeType.Z5_HOR_LEFT_TOP:
                        return new int[,]
                        {
                            {1, 0, 0},
                            {1, 1, 1},
                            {0, 0, 1}
                        };
                    case ShapeType.Z5_HOR_LEFT_BOT:
                        return new int[,]
                        {
                            {0, 0, 1},
                            {1, 1, 1},
                            {1, 0, 0}
                        };
                    
                    // The only map with every cell set in a 2×2 grid.
                    case ShapeType.Square4:
                        return new int[,]
                        {
                            {1, 1},
                            {1, 1}
                        };
                    // Any value without a case, such as an integer cast to ShapeType, yields null,
                    // so callers must handle a null map.
                    default: return null;
            }
        }

        /// <summary>
        /// Returns the prefab reference held in the AssetsController field named after the shape,
        /// without instantiating it.
        /// </summary>
        public static GameObject GetShapeMapPrefab(ShapeType shape)
        {
            // The singleton is read once, and every case below reads one field from it.
            var assets = Singleton<AssetsController>.Instance;
            switch (shape)
            {
                case ShapeType.SINGLE:
                    return assets.SINGLE;
                case ShapeType.HORIZONTAL2:
                    return assets.HORIZONTAL2;
                case ShapeType.HORIZONTAL3:
                    return assets.HORIZONTAL3;
                case ShapeType.HORIZONTAL4:
                    return assets.HORIZONTAL4;
                case ShapeType.HORIZONTAL5:
                    return assets.HORIZONTAL5;
                case ShapeType.VERTICAL2:
                    return assets.VERTICAL2;
                case ShapeType.VERTICAL3:
                    return assets.VERTICAL3;
                case ShapeType.VERTICAL4:
                    return assets.VERTICAL4;
                case ShapeType.VERTICAL5:
                    return assets.VERTICAL5;
                case ShapeType.L3_RIGHT_TOP:
                    return assets.L3_RIGHT_TOP;
                case ShapeType.L3_RIGHT_BOT:
                    return assets.L3_RIGHT_BOT;
                case ShapeType.L3_LEFT_BOT:
                    return assets.L3_LEFT_BOT;
                case ShapeType.L3_LEFT_TOP:
                    return assets.L3_LEFT_TOP;
                case ShapeType.L4_LEFT_TOP:
                    return assets.L4_LEFT_TOP;
                case ShapeType.L4_RIGHT_TOP:
                    return assets.L4_RIGHT_TOP;
                case ShapeType.L4_LEFT_BOT:
                    return assets.L4_LEFT_BOT;
                case ShapeType.L4_RIGHT_BOT:
                    return assets.L4_RIGHT_BOT;
                case ShapeType.L4_HOR_LEFT_TOP:
                    return assets.L4_HOR_LEFT_TOP;
                case ShapeType.L4_HOR_RIGHT_TOP:
                    return assets.L4_HOR_RIGHT_TOP;
                case ShapeType.L4_HOR_LEFT_BOT:
                    return assets.L4_HOR_LEFT_BOT;
                case ShapeType.L4_HOR_RIGHT_BOT:
                    return assets.L4_HOR_RIGHT_BOT;
                case ShapeType.L5_LEFT_BOT:
                    return assets.L5_LEFT_BOT;
                case ShapeType.L5_RIGHT_TOP:
                    return assets.L5_RIGHT_TOP;
                case ShapeType.L5_LEFT_TOP:
                    return assets.L5_LEFT_TOP;
                case ShapeType.L5_RIGHT_BOT:
                    return assets.L5_RIGHT_BOT;
                case ShapeType.Z4_LEFT_BOT:
                    return assets.Z4_LEFT_BOT;
                case ShapeType.Z4_LEFT_TOP:
                    return assets.Z4_LEFT_TOP;
                case ShapeType.Z4_HOR_LEFT_TOP:
                    return assets.Z4_HOR_LEFT_TOP;
                case ShapeType.Z4_HOR_LEFT_BOT:
                    return assets.Z4_HOR_LEFT_BOT;
                case ShapeType.C5_BOT:
                    return assets.C5_BOT;
                case ShapeType.C5_TOP:
                    return assets.C5_TOP;
                case ShapeType.C5_LEFT:
                    return assets.C5_LEFT;
                case ShapeType.C5_RIGHT:
                    return assets.C5_RIGHT;
                case ShapeType.Z5_LEFT_BOT:
                    return assets.Z5_LEFT_BOT;
                case ShapeType.Z5_LEFT_TOP:
                    return assets.Z5_LEFT_TOP;
                case ShapeType.Z5_HOR_LEFT_TOP:
                    return assets.Z5_HOR_LEFT_TOP;
                case ShapeType.Z5_HOR_LEFT_BOT:
                    return assets.Z5_HOR_LEFT_BOT;
                // The field name breaks the naming pattern here: Square4 maps to SQUARE4.
                case ShapeType.Square4:
                    return assets.SQUARE4;
                // Unlisted values return null, the same contract as GetShapeMap.
                default:
                    return null;
            }
        }
        
        /// <summary>
        /// Spawns the destruction effect for a shape, places it at the shape's transform, tints it
        /// with the colour for shape.IndexSprite and restarts it; the caller receives the spawned
        /// object.
        /// </summary>
        public static GameObject PlayParticleShape(Shape shape)
        {
            var assets = Singleton<AssetsController>.Instance;
            // The position is read before spawning, so the effect lands where the shape stands
            // when this method is called.
            var pos    = shape.TransformShape.position;
            GameObject particle = null;

            // Effects follow cell count: straight pieces of n cells use ParticleExplosion n, L3
            // uses ParticleExplosion3, and the five-cell L, C and Z pieces use ParticleExplosion5.
            // The bent four-cell L4, Z4 and Square4 pieces use ParticleExplosionSquare instead.
            // shape.Type must match one of these cases, because particle is used right after the
            // switch.
            switch (shape.Type)
            {
                    // SINGLE is the only case that uses ParticleExplosion1.
                    case ShapeType.SINGLE:
                         particle = assets.ParticleExplosion1.Spawn();
                        break;
                    case ShapeType.HORIZONTAL2:
                         particle = assets.ParticleExplosion2.Spawn();
                        break;
                    case ShapeType.HORIZONTAL3:
                         particle = assets.ParticleExplosion3.Spawn();
                        break;
                    case ShapeType.HORIZONTAL4:
                         particle = assets.ParticleExplosion4.Spawn();
                        break;
                    case ShapeType.HORIZONTAL5:
                         particle = assets.ParticleExplosion5.Spawn();
                        break;
                    case ShapeType.VERTICAL2:
                         particle = assets.ParticleExplosion2.Spawn();
                        break;
                    case ShapeType.VERTICAL3:
                         particle = assets.ParticleExplosion3.Spawn();
                        break;
                    case ShapeType.VERTICAL4:
                         particle = assets.ParticleExplosion4.Spawn();
                        break;
                    case ShapeType.VERTICAL5:
                         particle = assets.ParticleExplosion5.Spawn();
                        break;
                    case ShapeType.L3_RIGHT_TOP:
                         particle = assets.ParticleExplosion3.Spawn();
                        break;
                    case ShapeType.L3_RIGHT_BOT:
                         particle = assets.ParticleExplosion3.Spawn();
                        break;
                    case ShapeType.L3_LEFT_BOT:
                         particle = assets.ParticleExplosion3.Spawn();
                        break;
                    case ShapeType.L3_LEFT_TOP:
                         particle = assets.ParticleExplosion3.Spawn();
                        break;
                    case ShapeType.L4_LEFT_TOP:
                         particle = assets.ParticleExplosionSquare.Spawn();
                        break;
                    case ShapeType.L4_RIGHT_TOP:
                         particle = assets.ParticleExplosionSquare.Spawn();
                        break;
                    case ShapeType.L4_LEFT_BOT:
                         particle = assets.ParticleExplosionSquare.Spawn();
                        break;
                    case ShapeType.L4_RIGHT_BOT:
                         particle = assets.ParticleExplosionSquare.Spawn();
                        break;
                    case ShapeType.L4_HOR_LEFT_TOP:
                         particle = assets.ParticleExplosionSquare.Spawn();
                        break;
                    case ShapeType.L4_HOR_RIGHT_TOP:
                         particle = assets.ParticleExplosionSquare.Spawn();
                        break;
                    case ShapeType.L4_HOR_LEFT_BOT:
                         particle = assets.ParticleExplosionSquare.Spawn();
                        break;
                    case ShapeType.L4_HOR_RIGHT_BOT:
                         particle = assets.ParticleExplosionSquare.Spawn();
                        break;
                    case ShapeType.L5_LEFT_BOT:
                         particle = assets.ParticleExplosion5.Spawn();
                        break;
                    case ShapeType.L5_RIGHT_TOP:
                         particle = assets.ParticleExplosion5.Spawn();
                        break;
                    case ShapeType.L5_LEFT_TOP:
                         particle = assets.ParticleExplosion5.Spawn();
                        break;
                    case ShapeType.L5_RIGHT_BOT:
                         particle = assets.ParticleExplosion5.Spawn();
                        break;
                    // Z4 also takes the square effect, so only HORIZONTAL4 and VERTICAL4 use
                    // ParticleExplosion4.
                    case ShapeType.Z4_LEFT_BOT:
                         particle = assets.ParticleExplosionSquare.Spawn();
                        break;
                    case ShapeType.Z4_LEFT_TOP:
                         particle = assets.ParticleExplosionSquare.Spawn();
                        break;
                    case ShapeType.Z4_HOR_LEFT_TOP:
                         particle = assets.ParticleExplosionSquare.Spawn();
                        break;
                    case ShapeType.Z4_HOR_LEFT_BOT:
                         particle = assets.ParticleExplosionSquare.Spawn();
                        break;
                    case ShapeType.C5_BOT:
                         particle = assets.ParticleExplosion5.Spawn();
                        break;
                    case ShapeType.C5_TOP:
                         particle = assets.ParticleExplosion5.Spawn();
                        break;
                    case ShapeType.C5_LEFT:
                         particle = assets.ParticleExplosion5.Spawn();
                        break;
                    case ShapeType.C5_RIGHT:
                         particle = assets.ParticleExplosion5.Spawn();
                        break;
                    case ShapeType.Z5_LEFT_BOT:
                         particle = assets.ParticleExplosion5.Spawn();
                        break;
                    case ShapeType.Z5_LEFT_TOP:
                         particle = assets.ParticleExplosion5.Spawn();
                        break;
                    case ShapeType.Z5_HOR_LEFT_TOP:
                         particle = assets.ParticleExplosion5.Spawn();
                        break;
                    case ShapeType.Z5_HOR_LEFT_BOT:
                         particle = assets.ParticleExplosion5.Spawn();
                        break;
                    case ShapeType.Square4:
                         particle = assets.ParticleExplosionSquare.Spawn();
                        break;
                    
            }

            // Each following step works on the same spawned object, and GetComponent is called on
            // its root, so the root must carry the ParticleSystem.
            particle.transform.position                                 = pos;
            // ParticleColors is indexed by shape.IndexSprite, so that index must lie within the
            // array. The colour is set before Play so that newly emitted particles take it.
            particle.GetComponent<ParticleSystem>().startColor          = Singleton<AssetsController>.instance.ParticleColors[shape.IndexSprite];
            // Clear removes any particles the system still holds, so only the new burst is
            // visible.
            particle.GetComponent<ParticleSystem>().Clear();
            // Simulate(0) with its default restart argument rewinds the system to time zero, so
            // Play starts the effect from its beginning rather than mid-cycle.
            particle.GetComponent<ParticleSystem>().Simulate(0);
            particle.GetComponent<ParticleSystem>().Play();
            
            // The caller gets the live object, already positioned, tinted and playing.
            return particle;
        }
    }
}
