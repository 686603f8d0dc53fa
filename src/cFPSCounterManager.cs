using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Frames-per-second counter. Draw counts the drawn frames; Update latches the count every
/// second and, while active, writes it to the debug text.
/// </summary>
public class cFPSCounterManager : cMovable2D
{
    private int frameCounter;
    private int frameRate;
    private TimeSpan elapsedTime;

    public cFPSCounterManager(cBase b, string name)
        : base(b, cGenericMovable.MAX_RQG, name)
    {
        frameCounter = 0;
        frameRate = 0;
        elapsedTime = TimeSpan.Zero;
    }

    public void Update(GameTime gameTime)
    {
        elapsedTime += gameTime.ElapsedGameTime;

        if (elapsedTime >= TimeSpan.FromSeconds(1))
        {
            elapsedTime -= TimeSpan.FromSeconds(1);
            frameRate = frameCounter;
            frameCounter = 0;
        }

        // El texto se vacia en cada update, asi que se vuelve a escribir siempre
        if (Active)
        {
            dBase.Debug_Text.Texto += "FPS: " + frameRate.ToString();
        }
    }

    public override void Draw(cDrawMode mode, Effect effect)
    {
        frameCounter++;
    }
}
