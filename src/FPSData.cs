/// <summary>
/// Pairs a frame-rate value with a ball size as plain fields.
/// </summary>
public class FPSData
{
    public int FPS;

    public float BallSize;
}
