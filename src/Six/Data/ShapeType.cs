/*
 * Names thirty-eight shapes: a single, straight runs of two to five horizontally or vertically, L,
 * Z and C variants in several orientations, and a square.
 */
namespace Six.Data
{
    public enum ShapeType
    {
        /// <summary>
        /// Member order sets the underlying integers, so reordering or inserting changes any stored
        /// numeric values.
        /// </summary>
        SINGLE,
        HORIZONTAL2,
        HORIZONTAL3,
        HORIZONTAL4,
        HORIZONTAL5,
        VERTICAL2,
        VERTICAL3,
        VERTICAL4,
        VERTICAL5,
        L3_LEFT_TOP,
        L3_RIGHT_TOP,
        L3_LEFT_BOT,
        L3_RIGHT_BOT,
        L4_LEFT_TOP,
        L4_RIGHT_TOP,
        L4_LEFT_BOT,
        L4_RIGHT_BOT,
        L4_HOR_LEFT_TOP,
        L4_HOR_RIGHT_TOP,
        L4_HOR_LEFT_BOT,
        L4_HOR_RIGHT_BOT,
        L5_LEFT_TOP,
        L5_RIGHT_TOP,
        L5_LEFT_BOT,
        L5_RIGHT_BOT,
        Z4_LEFT_BOT,
        Z4_LEFT_TOP,
        Z4_HOR_LEFT_TOP,
        Z4_HOR_LEFT_BOT,
        Z5_LEFT_BOT,
        Z5_LEFT_TOP,
        Z5_HOR_LEFT_TOP,
        Z5_HOR_LEFT_BOT,
        C5_BOT,
        C5_TOP,
        C5_LEFT,
        C5_RIGHT,
        Square4
    }
}
