// Stand-in for the Xbox avatar animation player: these machines have no avatar renderer, so it only keeps the current action and its clock.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

/// <summary>
/// Keeps the avatar's current animation and how long it has run, and hands the renderer an
/// identity pose.
/// </summary>
public class cManejadorAnimacionesAvatar
{
    public enum cAnimationAction
    {
        paradoA, paradoB, paradoC, paradoD, paradoE, paradoF, paradoG, paradoH,
        paradoDisparando, andando, andandoDisparando, corriendo, corriendoDisparando,
        atacandoA, atacandoB, aturdido, muriendo
    };

    // Número de huesos del esqueleto de un avatar de Xbox
    private const int NUM_HUESOS = 71;

    private cBase dBase;
    private cAnimationAction accionActual;
    private TimeSpan tiempoAccion;
    private List<Matrix> huesos = new List<Matrix>();
    private AvatarExpression expresion;

    public cManejadorAnimacionesAvatar(cBase baseVariable)
    {
        dBase = baseVariable;
        accionActual = cAnimationAction.paradoA;
        tiempoAccion = TimeSpan.Zero;
        for (int i = 0; i < NUM_HUESOS; ++i)
        {
            huesos.Add(Matrix.Identity);
        }
        expresion = new AvatarExpression();
    }

    /// <summary>
    /// Makes accion the current animation and starts it from the beginning. Every caller passes
    /// false for the flag; it changes nothing here.
    /// </summary>
    public void Activate(cAnimationAction accion, bool bucle)
    {
        accionActual = accion;
        tiempoAccion = TimeSpan.Zero;
    }

    public void Update(GameTime gameTime)
    {
        tiempoAccion += gameTime.ElapsedGameTime;
    }

    public IList<Matrix> CurrentBoneTransforms
    {
        get { return huesos; }
    }

    public AvatarExpression CustomExpression
    {
        get { return expresion; }
    }
}
