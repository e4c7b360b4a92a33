/*
 * A line through two points with double coordinates, used to get y at a given x and to move the
 * line while keeping its direction.
 */
using System.Drawing;

namespace OCRModules;


public class Straight
{
    public HorizLineDetectItem? Instance;
    public double X1;
    public double Y1;
    public double X2;
    public double Y2;

    public Straight(Point s, Point e) : this(s.X, s.Y, e.X, e.Y)
    {
    }

    public Straight(int x1, int y1, int x2, int y2) : this(x1 + 0.0, y1 + 0.0, x2 + 0.0, y2 + 0.0)
    {
    }
    public Straight(float x1, float y1, float x2, float y2) : this(x1 + 0.0, y1 + 0.0, x2 + 0.0, y2 + 0.0)
    {
    }
    public Straight(double x1, double y1, double x2, double y2)
    {
        X1 = x1;
        Y1 = y1;
        X2 = x2;
        Y2 = y2;
    }

    public int GetY(int x)
    {
        return (int)GetY((double)x);
    }
    public float GetY(float x)
    {
        return (float)GetY((double)x);
    }
    /// <summary>
    /// Uses y = kx + b through both points; e.g. (0,0)-(10,5) gives 2.5 at x 5, and a horizontal
    /// line gives Y1.
    /// </summary>
    public double GetY(double x)
    {
        try
        {
            if (X2 == X1)
            {
                return X1;
            }
            if (Y2 == Y1)
            {
                return Y1;
            }
            double k = (Y2 - Y1) / (X2 - X1);
            double b = Y1 - k * X1;
            return k * x + b;
        }
        catch
        {
            return X1;
        }
    }

    /// <summary>
    /// Moves the start to p and shifts the end by the same offset, keeping length and slope;
    /// OffsetRight does the same anchored on the end.
    /// </summary>
    internal void OffsetLeft(Point p)
    {
        double dx = p.X - X1;
        double dy = p.Y - Y1;
        X1 = p.X;
        Y1 = p.Y;
        X2 += dx;
        Y2 += dy;
    }
    internal void OffsetRight(Point p)
    {
        double dx = p.X - X2;
        double dy = p.Y - Y2;
        X2 = p.X;
        Y2 = p.Y;
        X1 += dx;
        Y1 += dy;
    }
}
