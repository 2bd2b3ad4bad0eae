/*
 * Maps block grid coordinates to local positions on a 0.8-unit grid whose origin is (-2.8, -4.4).
 * Start positions share the column x but sit at y = 6, above the grid, so blocks fall straight
 * down.
 */
using UnityEngine;

public class IntroBlockPosition
{
    public const float POS_Z = 0f;
    public const float STANDARD_POS_X = -2.8f;
    public const float STANDARD_POS_Y = -4.4f;

    public const float START_POS_Y = 6f;

    public const float GAP_X = 0.8f;
    public const float GAP_Y = 0.8f;

    public static Vector3 GetBlockStartPosition(short x)
    {
        return new Vector3(STANDARD_POS_X + x * GAP_X, START_POS_Y, POS_Z);
    }

    public static Vector3 GetBlockPosition(short x, short y)
    {
        // For example, x=3 and y=2 give (-2.8+2.4, -4.4+1.6, 0) = (-0.4, -2.8, 0). x from 0 to 7
        // spans -2.8 to 2.8.
        return new Vector3(STANDARD_POS_X + x * GAP_X, STANDARD_POS_Y + y * GAP_Y, POS_Z);
    }
}
