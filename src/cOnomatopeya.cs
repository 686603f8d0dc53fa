using System;
using Microsoft.Xna.Framework;

/// <summary>
/// One comic hit word of the cManejadorOnomatopeyas pool. It is held at full opacity for the
/// requested seconds, then fades out and parks itself.
/// </summary>
public class cOnomatopeya : cFondo2D
{
    private cTimer temporizadorMantenimiento;
    private bool mostrando;

    public cOnomatopeya(cBase baseVariable, SceneNode mainNode)
        : base(baseVariable, mainNode, cObject.defaultMalla, "invisible", cGenericMovable.POSICIONATOMARPORCULO2D,
               new Vector2(400, 400), cGenericMovable.MAX_RQG - 500, true)
    {
        temporizadorMantenimiento = new cTimer(dBase);
        Reset();
    }

    /// <summary>
    /// Shows "onomatopeya_" + textureName at pos with a chance of probabilidad percent (100 or
    /// more is always). When the roll fails the slot keeps what it was showing.
    /// </summary>
    public void Activar(Vector2 pos, string textureName, int probabilidad, float tiempoMantenimiento)
    {
        if (dBase.Randomizer.GetRandomFloat(0, 100) < probabilidad)
        {
            TextureName = "onomatopeya_" + textureName;
            Position2D = pos;
            Fading = 1;
            temporizadorMantenimiento.ActualTime = tiempoMantenimiento;
            mostrando = true;
        }
    }

    public void Reset()
    {
        mostrando = false;
        temporizadorMantenimiento.ActualTime = 0;
        Position2D = POSICIONATOMARPORCULO2D;
        Fading = 0;
    }

    public void UpdateIA()
    {
        if (mostrando)
        {
            // Held while the timer runs, then a fade of half a second.
            if (temporizadorMantenimiento.GetZero())
            {
                DecrementarFading(2);
                if (Fading <= 0)
                {
                    Reset();
                }
            }
            temporizadorMantenimiento.Update();
        }
    }
}
