/// <summary>
/// Countdown in seconds. A new timer is already at zero. The owner calls Update once per frame.
/// </summary>
public class cTimer
{
    private cBase dBase;
    private float actualTime;

    public cTimer(cBase baseVariable)
    {
        dBase = baseVariable;
        actualTime = 0;
    }

    /// <summary>
    /// Seconds left.
    /// </summary>
    public float ActualTime
    {
        get { return actualTime; }
        set { actualTime = value; }
    }

    /// <summary>
    /// Subtracts the last frame's time and stops at exactly 0.
    /// </summary>
    public void Update()
    {
        actualTime -= dBase.FSpeed / 1000f;
        // Se fija a 0 justo: hay quien compara ActualTime == 0
        if (actualTime < 0)
        {
            actualTime = 0;
        }
    }

    public bool GetZero()
    {
        return actualTime <= 0;
    }
}
