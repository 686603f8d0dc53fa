using System;
using Microsoft.Xna.Framework;

/// <summary>
/// One energy-wave sprite of the cManejadorOndasEnergia pool. It plays its 26 frames once at the
/// given position and then parks itself. It is visual only: kills and shakes are done by the
/// manager.
/// </summary>
public class cOndaEnergiaTipo2 : cAnimation2D
{
    // 1200 de diametro, el doble del radio de explosion (600)
    private static readonly Vector2 escalaOnda = new Vector2(1200, 1200);

    public cOndaEnergiaTipo2(cBase baseVariable, SceneNode mainNode, bool dictionary)
        : base(baseVariable, mainNode, cObject.defaultMalla, "explosionNuclear", new animLimits(0, 25, 25),
               cGenericMovable.POSICIONATOMARPORCULO2D, escalaOnda, cGenericMovable.MAX_RQG - 2000, dictionary)
    {
        // The last frame holds until UpdateIA parks the wave.
        RestartAtTheEnd = false;
        Reset();
    }

    /// <summary>
    /// Starts the wave at pos with the frames textureName_0000..0025, overwriting whatever this
    /// slot was playing.
    /// </summary>
    public void Activar(Vector2 pos, string textureName)
    {
        BaseTextureName = textureName;
        Position2D = pos;
        Fading = 1;
        SetLoop(false);
        Restart();
        Play();
    }

    public void Reset()
    {
        Stop();
        Position2D = POSICIONATOMARPORCULO2D;
        Fading = 0;
    }

    public void UpdateIA()
    {
        if (IsPlaying())
        {
            Update();
        }
        else if (Position2D != POSICIONATOMARPORCULO2D)
        {
            // terminada la animacion: aparcamos
            Position2D = POSICIONATOMARPORCULO2D;
            Fading = 0;
        }
    }
}
