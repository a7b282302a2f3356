/*
 * Integer hex grid coordinate in an offset layout in which odd rows shift right by Width. It
 * converts to a world-space centre and six corner vertices, lists neighbouring cells, and converts
 * back from a world position by rounding. Equality compares X and Y rather than references.
 */
using UnityEngine;

public class HexPosition {

    public const float WorldZ = 0;
    public const float Width = 1;

    public readonly int X;
    public readonly int Y;
    /// <summary>
    /// The top vertex at (0, Height) and the side vertex at (1, Height/2) are both 1.1547 from the
    /// centre, so the hexagon is regular.
    /// </summary>
    public static float Height {
        get { return 1.1547005f; }
    }

    public HexPosition(int x, int y) {
        X = x;
        Y = y;
    }

    public float WorldX {
        // Example: (2,1) is an odd row, so WorldX is 4 + 1 = 5. Columns are 2 apart and rows about
        // 1.732 apart.
        get { return (X * 2f) + (mod2(Y) > 0 ? Width : 0); }
    }

    public float WorldY {
        get { return Y * (Height * 1.5f); }
    }

    public Vector3 WorldPosition {
        get { return new Vector3(WorldX, WorldY, WorldZ); }
    }

    /// <summary>
    /// Corners run clockwise, starting from the top point.
    /// </summary>
    public Vector3[] WorldVertices {
        get { return new [] {
            new Vector3(0, Height) + WorldPosition,
            new Vector3(Width, Height * 0.5f) + WorldPosition,
            new Vector3(Width, -Height * 0.5f) + WorldPosition,
            new Vector3(0, -Height) + WorldPosition,
            new Vector3(-Width, -Height * 0.5f) + WorldPosition,
            new Vector3(-Width, Height * 0.5f) + WorldPosition
        }; }
    }

    /// <summary>
    /// Gives six cells. Which diagonal pair is included depends on row parity, and no bounds check
    /// is made.
    /// </summary>
    public HexPosition[] Neighbours {
        get {
            return new[] {
                new HexPosition(X - 1, Y),
                new HexPosition(X + 1, Y),
                new HexPosition(X, Y - 1),
                new HexPosition(X, Y + 1),
                new HexPosition(X + (mod2(Y) > 0 ? 1 : -1), Y - 1),
                new HexPosition(X + (mod2(Y) > 0 ? 1 : -1), Y + 1),
            };
        }
    }

    /// <summary>
    /// Returns 0 or 1 for negative input too, unlike %, which gives -1 for -3. The loops take time
    /// proportional to the size of the input.
    /// </summary>
    public static int mod2(int input) {
        while (input > 1) {
            input -= 2;
        }
        while (input < 0) {
            input += 2;
        }
        return input;
    }

    public static HexPosition FromWorldPosition(Vector3 pos) {
        var devY = pos.y / (Height * 1.5f);
        // The row is rounded first, then that row's odd-row shift is removed before dividing by
        // the column spacing. Example: (5, 1.732) gives devY = 1, an odd row, so x = (5 - 1) / 2 =
        // 2, giving (2,1). Each axis is rounded separately.
        var devX = (pos.x - (mod2(Mathf.RoundToInt(devY)) > 0 ? Width : 0)) / (Width * 2);

        var x = Mathf.RoundToInt(devX);
        var y = Mathf.RoundToInt(devY);
        return new HexPosition(x, y);
    }

    public static bool operator ==(HexPosition a, HexPosition b) {

        // A null on one side gives false; null == null is true.
        if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) {
            return ReferenceEquals(a, b);
        }
        // Two distinct instances with the same X and Y compare equal.
        return a.X == b.X && a.Y == b.Y;
    }

    public static bool operator !=(HexPosition a, HexPosition b) {
        return !(a == b);
    }
}
