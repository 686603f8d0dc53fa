/*
 * Drives a beam weapon. The beam type is picked from gamepad input, each type keeps its own charge
 * clamped to 0..100, and a shot places and scales one looping sprite between a shooter and a
 * target. NewDisparo computes the beam for one frame and sets rayoLanzado. UpdateThreadedIA,
 * reached through UpdateIA, then plays the type's sound, sets the sprite's fading and clears
 * rayoLanzado. If an update runs with no NewDisparo call since the previous one, it calls
 * Reset(false), which hides the sprite and stops all three sounds. The object starts inactive, so
 * nothing updates until Active is set to true.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

/// <summary>
/// En esta clase se gestiona el Aspirador.
/// </summary>
public class cAspirador
{
    /// <summary>
    /// The fire type and the two BFG types share charge regeneration and the fire texture, and
    /// differ from the three coloured beams in sound and sprite fading.
    /// </summary>
    public enum cTipoRayo { rayoAzul, rayoVerde, rayoRojo, rayoFuego, 
                            rayoBFGRapido, rayoBFGLento }
    
    private cBase dBase;
    private SceneNode dMainNode;
    private cTerrain2D actualTerrain;
    private bool active = true;

    /// <summary>
    /// Shots whose target lies farther than this from the shooter's own position are out of range,
    /// and NewDisparo returns false for them.
    /// </summary>
    private float distanciaMaximaRayo = 450.0f;
    public  float DistanciaMaximaRayo { get { return distanciaMaximaRayo; } }
    /// <summary>
    /// Used both as the aiming length when there is no target and as the square sprite scale, so
    /// the drawn beam size does not depend on the real distance.
    /// </summary>
    private float escalaMaximaRayo = 300.0f;
    public float EscalaMaximaRayo { get { return escalaMaximaRayo; } }

    /// <summary>
    /// UpdateThreadedIA sets this to 2 for fire and 1 otherwise, and the next NewDisparo reads it,
    /// so a type change reaches the sprite scale one update later.
    /// </summary>
    private float multiplicadorEscalaRayo = 1.0f;
    private bool enemigoEnDistanciaCorrecta = true;

    /// <summary>
    /// These flags and quemando are raised only by NewDisparo and lowered only by the
    /// ResetAspirador methods, so callers must clear them.
    /// </summary>
    private bool disparandoBFGRapido = false;
    public bool DisparandoBFGRapido { get { return this.disparandoBFGRapido; } }
    private bool disparandoBFGLento = false;
    public bool DisparandoBFGLento { get { return this.disparandoBFGLento; } }

    private bool quemando = false;
    public bool Quemando { get { return this.quemando; } }

    #region "Sprites"
    private cAnimation2D fondoRayo;
    #endregion
    /// <summary>
    /// Links NewDisparo and UpdateThreadedIA: true means a shot was made since the last update.
    /// </summary>
    private bool rayoLanzado = false;
    private Vector2 actualOrigin = Vector2.Zero;
    private Vector2 actualTarget = Vector2.Zero;
    private Vector2 targetActualPosition = Vector2.Zero;
    private int targetActualRQG = cGenericMovable.MAX_RQG;
    private float distanciaEntreOrigenYTarget = 0.0f;

    /// <summary>
    /// One charge per type, each kept in 0..100; only the one matching tipoRayo is read or written
    /// through CargaRayos.
    /// </summary>
    private float cargaRayo_azul = 100.0f;
    private float cargaRayo_verde = 100.0f;
    private float cargaRayo_rojo = 100.0f;
    private float cargaRayo_fuego = 100.0f;
    private float cargaRayo_bfgRapido = 100.0f;
    private float cargaRayo_bfgLento = 100.0f;

    private cAspirador.cTipoRayo tipoRayo;
    private cSound sonido_rayos;
    private cSound sonidoLanzallamas;
    private cSound sonidoBFG;


    public cAspirador(cBase baseVariable, SceneNode mainNode)
    {
        this.dBase = baseVariable;
        this.dMainNode = mainNode;
        active = false;

        // The sprite cycles frames 0..9 and starts at the parking position; Reset(true) below sets
        // its fading to 0, so it stays hidden until the first shot.
        fondoRayo = new cAnimation2D(dBase, mainNode, "Otras/planoNormal", "rayo_azul",
            new animLimits(0, 9, 9), cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(100, 100), 0, true);
        fondoRayo.Play();
        fondoRayo.SetLoop(true);

        this.tipoRayo = cTipoRayo.rayoAzul;
        cargaRayo_azul = 100.0f;
        cargaRayo_verde = 100.0f;
        cargaRayo_rojo = 100.0f;
        cargaRayo_fuego = 100.0f;
        cargaRayo_bfgRapido = 100.0f;
        cargaRayo_bfgLento = 100.0f;

        sonido_rayos = new cSound(dBase, "sonido_rayos");
        sonidoLanzallamas = new cSound(dBase, "sonidoLanzallamas");
        sonidoBFG = new cSound(dBase, "sonidoBFG");

        // Reset stops the sound objects, so it has to run after they are created above.
        Reset(true);
    }


    public void ResetAspiradorQuemando()
    {
        quemando = false;
    }


    public void ResetAspiradorDisparando()
    {
        disparandoBFGRapido = false;
        disparandoBFGLento = false;
    }


    public bool Active
    {
        get { return this.active; }
        set { active = value; }
    }


    /// <summary>
    /// Reads and writes the charge of the current type only. The setter clamps, so taking 0.075
    /// from 0.05 leaves 0 and adding 20 to 95 leaves 100. The final return of 0 is reached only for
    /// a value outside the enum.
    /// </summary>
    public float CargaRayos
    {
        get 
        {
            switch (tipoRayo)
            {
                case cTipoRayo.rayoAzul:  return cargaRayo_azul;
                case cTipoRayo.rayoVerde: return cargaRayo_verde;
                case cTipoRayo.rayoRojo:  return cargaRayo_rojo;
                case cTipoRayo.rayoFuego: return cargaRayo_fuego;
                case cTipoRayo.rayoBFGRapido: return cargaRayo_bfgRapido;
                case cTipoRayo.rayoBFGLento: return cargaRayo_bfgLento;
            }

            return 0.0f;
        }
        set
        {
            switch (tipoRayo)
            {
                case cTipoRayo.rayoAzul:
                    cargaRayo_azul = value;
       
                    if (cargaRayo_azul <= 0.0f)
                        cargaRayo_azul = 0.0f;
                    if (cargaRayo_azul >= 100.0f)
                        cargaRayo_azul = 100.0f;
                    break;

                case cTipoRayo.rayoVerde:
                    cargaRayo_verde = value;
                    if (cargaRayo_verde <= 0.0f)
                        cargaRayo_verde = 0.0f;
                    if (cargaRayo_verde >= 100.0f)
                        cargaRayo_verde = 100.0f;
                    break;

                case cTipoRayo.rayoRojo:
                    cargaRayo_rojo = value;
                    if (cargaRayo_rojo <= 0.0f)
                        cargaRayo_rojo = 0.0f;
                    if (cargaRayo_rojo >= 100.0f)
                        cargaRayo_rojo = 100.0f;
                    break;

                case cTipoRayo.rayoFuego:
                    cargaRayo_fuego = value;
                    if (cargaRayo_fuego <= 0.0f)
                        cargaRayo_fuego = 0.0f;
                    if (cargaRayo_fuego >= 100.0f)
                        cargaRayo_fuego = 100.0f;
                    break;

                case cTipoRayo.rayoBFGRapido:
                    cargaRayo_bfgRapido = value;
                    if (cargaRayo_bfgRapido <= 0.0f)
                        cargaRayo_bfgRapido = 0.0f;
                    if (cargaRayo_bfgRapido >= 100.0f)
                        cargaRayo_bfgRapido = 100.0f;
                    break;

                case cTipoRayo.rayoBFGLento:
                    cargaRayo_bfgLento = value;
                    if (cargaRayo_bfgLento <= 0.0f)
                        cargaRayo_bfgLento = 0.0f;
                    if (cargaRayo_bfgLento >= 100.0f)
                        cargaRayo_bfgLento = 100.0f;
                    break;
            }
        }
    }


    public cAspirador.cTipoRayo TipoRayo { get { return this.tipoRayo; } }
    public bool RayoAzul { get { return this.tipoRayo == cTipoRayo.rayoAzul; } }
    public bool RayoVerde { get { return this.tipoRayo == cTipoRayo.rayoVerde; } }
    public bool RayoRojo { get { return this.tipoRayo == cTipoRayo.rayoRojo; } }
    public bool RayoFuego { get { return this.tipoRayo == cTipoRayo.rayoFuego; } }
    public bool RayoBFGRapido { get { return this.tipoRayo == cTipoRayo.rayoBFGRapido; } }
    public bool RayoBFGLento { get { return this.tipoRayo == cTipoRayo.rayoBFGLento; } }

    public Vector2 Position2D { get { return fondoRayo.WorldPosition2D; } }
    public int RQG { get { return fondoRayo.RQG; } }


    /// <summary>
    /// Inputs are checked in a fixed order: X, A, B, Y, right trigger, left trigger. The first one
    /// active wins and returns; with none active the current type is kept. Both BFG types reuse the
    /// fire texture.
    /// </summary>
    public void GestionarTipoRayo()
    {
        if (dBase.Input.GetGamepadState(true).Buttons.X == ButtonState.Pressed)
        {
            tipoRayo = cTipoRayo.rayoAzul;
            fondoRayo.BaseTextureName = "rayo_azul";
            return;
        }

        if (dBase.Input.GetGamepadState(true).Buttons.A == ButtonState.Pressed)
        {
            tipoRayo = cTipoRayo.rayoVerde;
            fondoRayo.BaseTextureName = "rayo_verde";
            return;
        }

        if (dBase.Input.GetGamepadState(true).Buttons.B == ButtonState.Pressed)
        {
            tipoRayo = cTipoRayo.rayoRojo;
            fondoRayo.BaseTextureName = "rayo_rojo";
            return;
        }

        if (dBase.Input.GetGamepadState(true).Buttons.Y == ButtonState.Pressed)
        {
            tipoRayo = cTipoRayo.rayoFuego;
            fondoRayo.BaseTextureName = "rayo_fuego";
            return;
        }

        if (dBase.Input.GetGamepadState(true).Triggers.Right > 0.0f)
        {
            tipoRayo = cTipoRayo.rayoBFGRapido;
            fondoRayo.BaseTextureName = "rayo_fuego";
            return;
        }

        if (dBase.Input.GetGamepadState(true).Triggers.Left > 0.0f)
        {
            tipoRayo = cTipoRayo.rayoBFGLento;
            fondoRayo.BaseTextureName = "rayo_fuego";
            return;
        }
    }

    /// <summary>
    /// Returns true only when the shot has charge (or is forced) and the target is within range.
    /// The mode flags are set before the charge check, so they rise even when the beam is empty.
    /// </summary>
    public bool NewDisparo(cGenericMovable origin, cGenericMovable target,
        Vector2 dir, Vector2 originOffset, bool force)
    {
        Vector2 actOffset = originOffset;
        if (tipoRayo == cTipoRayo.rayoFuego)
        {
            quemando = true;
            // Fire moves the beam start twelve times farther along dir from the shooter.
            actOffset = 12 * actOffset;
        }
        
        if (tipoRayo == cTipoRayo.rayoBFGRapido)
        {
            disparandoBFGRapido = true;
        }

        if (tipoRayo == cTipoRayo.rayoBFGLento)
        {
            disparandoBFGLento = true;
        }

        //Localizar target para el disparo.
        if (target == null ||
            this.TipoRayo == cTipoRayo.rayoFuego)
        {
            // Without a target, or for fire, the end lies escalaMaximaRayo along dir, and a zero
            // dir means (0,-1). For example, origin (100,200) with a zero dir gives (100,-100).
            // With a unit dir these shots always stay within the 450 range.
            if (dir == Vector2.Zero)
            {
                dir = new Vector2(0, -1);
            }

            targetActualPosition =
                origin.Position2D +
                escalaMaximaRayo * dir;
            targetActualRQG = origin.RQG;
        }
        else
        {
            // With a target, dir is kept as passed, so a zero dir also takes the offset out of the
            // beam start.
            targetActualPosition = target.Position2D;
            targetActualRQG = target.RQG;
        }

        if (CargaRayos > 0.0f || force)
        {
            // Forced shots neither need nor spend charge. Otherwise each call drains 0.075, so a
            // full charge allows 1334 calls before it reaches 0, leaving regeneration aside.
            if (!force)
                CargaRayos -= 0.075f;
            rayoLanzado = true;

            enemigoEnDistanciaCorrecta = true;

            // Range is measured from the shooter's own position, not the offset start. A target
            // 500 away fails the 450 limit: the method returns false and both ends go to the
            // parking position.
            distanciaEntreOrigenYTarget = 
                Math.Abs(Vector2.Distance(origin.Position2D, targetActualPosition));

            actualOrigin = origin.Position2D + actOffset * dir;
            actualTarget = targetActualPosition;
            // When out of range, both ends move to the off-screen parking position, and the sprite
            // midpoint with them.
            if (distanciaEntreOrigenYTarget > distanciaMaximaRayo)
            {
                enemigoEnDistanciaCorrecta = false;
                actualOrigin = cGenericMovable.POSICIONATOMARPORCULO2D;
                actualTarget = cGenericMovable.POSICIONATOMARPORCULO2D;
            }

            // Each shot points the sprite's node at the shooter's world position.
            fondoRayo.Node.LookAtActive = true;
            fondoRayo.Node.LookAt = origin.WorldPosition;

            // The sprite is centred between the two ends, so (0,0) and (0,-300) place it at
            // (0,-150). Its RQG is set 10 below the shooter's.
            fondoRayo.Position2D = (actualTarget + actualOrigin) / 2.0f;
            fondoRayo.Scale2D = multiplicadorEscalaRayo * new Vector2(escalaMaximaRayo, escalaMaximaRayo);
            fondoRayo.RQG = origin.RQG - 10;

            // Vibration fires on every call with charge, including shots that end out of range.
            dBase.Input.NuevaVibracion(0.1f, true, 0.1f);

            return enemigoEnDistanciaCorrecta;
        }
        return false;
    }


    /// <summary>
    /// Fading 0 hides the sprite. With resetCargas, all six charges go back to 100, and all three
    /// sounds stop in either case.
    /// </summary>
    public void Reset(bool resetCargas)
    {
        fondoRayo.Fading = 0.0f;
        if(resetCargas)
        {
            cargaRayo_azul = 100.0f;
            cargaRayo_verde = 100.0f;
            cargaRayo_rojo = 100.0f;
            cargaRayo_fuego = 100.0f;
            cargaRayo_bfgRapido = 100.0f;
            cargaRayo_bfgLento = 100.0f;
        }

        sonido_rayos.Stop();
        sonidoLanzallamas.Stop();
        sonidoBFG.Stop();
    }


    /// <summary>
    /// Runs only while Active. Fire and BFG regain 20 times FSpeed on each update, even while
    /// firing; the coloured beams regain no charge here.
    /// </summary>
    public void UpdateThreadedIA()
    {
        if (Active)
        {
            if (this.tipoRayo == cTipoRayo.rayoFuego ||
                this.tipoRayo == cTipoRayo.rayoBFGRapido ||
                this.tipoRayo == cTipoRayo.rayoBFGLento)
            {
                CargaRayos += 20.0f * dBase.FSpeed;
            }

            // With no shot since the last update, Reset(false) hides the beam and stops the sounds
            // but keeps the charges.
            if (rayoLanzado == false)
            {
                Reset(false);
            }
            else
            {
                if (this.tipoRayo == cTipoRayo.rayoFuego)
                    sonidoLanzallamas.Play();
                else if (this.tipoRayo == cTipoRayo.rayoBFGRapido ||
                    this.tipoRayo == cTipoRayo.rayoBFGLento)
                    sonidoBFG.Play();
                else
                    sonido_rayos.Play();

                fondoRayo.Update();
                multiplicadorEscalaRayo = 1.0f;
                // BFG sets fading 0 and is heard but not seen. Fire shows at full alpha and double
                // scale. The coloured beams get a new random alpha from 0.3 to 0.9 on each update.
                if (this.tipoRayo == cTipoRayo.rayoBFGRapido ||
                    this.tipoRayo == cTipoRayo.rayoBFGLento)
                {

                    fondoRayo.Fading = 0.0f;
                }
                else if (this.tipoRayo == cTipoRayo.rayoFuego)
                {
                    multiplicadorEscalaRayo = 2.0f;
                    fondoRayo.Fading = 1.0f;
                }
                else
                {
                    fondoRayo.Fading = dBase.Randomizer.GetRandomFloat(0.3f, 0.9f);
                }
            }

            // Cleared so that the next update hides the beam unless NewDisparo runs again first.
            rayoLanzado = false;
        }

    }

    
    /// <summary>
    /// Keeps the beam one RQG below the player, with a floor of 10: a player RQG of 40 gives 39,
    /// and 5 gives 10.
    /// </summary>
    public void UpdateRQGEnBaseAPlayer(cPlayer player)
    {
        fondoRayo.RQG = player.RQG - 1;
        if (fondoRayo.RQG < 10)
        {
            fondoRayo.RQG = 10;
        }
    }


    /// <summary>
    /// Stores the terrain and then runs the same update; this assignment is the only difference
    /// from calling UpdateThreadedIA directly.
    /// </summary>
    public void UpdateIA(cTerrain2D terreno)
    {
        actualTerrain = terreno;
        this.UpdateThreadedIA();
    }
}
