using System;

/// <summary>
/// The game's single source of random numbers.
/// </summary>
public class cRandomizer
{
    private Random random;

    public cRandomizer()
    {
        random = new Random();
    }

    /// <summary>
    /// Uniform in [min, max).
    /// </summary>
    public float GetRandomFloat(float min, float max)
    {
        return min + random.NextSingle() * (max - min);
    }

    /// <summary>
    /// Uniform in [min, max], both ends included.
    /// </summary>
    public int GetRandomInt(int min, int max)
    {
        if (max <= min)
        {
            return min;
        }
        return random.Next(min, max + 1);
    }
}
