/// <summary>
/// Inclusive frame range X..Y of a texture sequence; (-1, -1) means a single image.
/// </summary>
public class animLimits2D
{
    public int X;
    public int Y;

    public animLimits2D(int x, int y)
    {
        this.X = x;
        this.Y = y;
    }
}
