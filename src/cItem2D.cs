/*
 * A collectible on the 2D map drawn as an animated sprite, shown either as its own item texture or
 * as a surprise box, that applies an effect to the player who touches it. SetTipoItem arms it with
 * a type, a random position and a random waiting time. UpdateIA, called each cycle, fades the item
 * in once the timer reaches zero, catches a touching player and plays a flash there. It also shows
 * the captured item in the HUD until the player activates it or it applies itself. After use the
 * type becomes usado; Reset returns it to nulo, which keeps it hidden.
 */
#region Using Statements
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

class cItem2D : cAnimation2D
{
    #region tipos de items usables por el item2d

    public enum cTipoItem
    {
        nulo,
        usado,
        manzanaVidaParcial,
        manzanaVidaTotal,
        reloj,
        mataFantasmas,
        llamaPoder,
        vidaExtra,
        campoFuerza
    }

    #endregion

    #region vars

    /// <summary>
    /// Both are percentages compared with random floats from 0 to 100: about one item in three is a
    /// surprise box, and a quarter of those smear the screen, roughly 0.33 * 0.25 ≈ 8% of all
    /// items.
    /// </summary>
    private float probabilidadCajaSorpresa = 33f;
    private float probabilidadItemManchadorDePantalla = 25f;

    cTipoItem tipoItem; //tipo de item

    /// <summary>
    /// Non-null while a player holds the item but has not used it yet; while set,
    /// GestionarActivacion will not capture it again.
    /// </summary>
    cPlayer apuntadorAPlayerActivador; //que player ha activado el item

    bool cajaSorpresa; //activa que el item se muestre como caja sorpresa

    Vector2 randomPosicion;

    /// <summary>
    /// Flash shown at the item's spot on capture, one render group above it, and faded out once it
    /// reports its end state.
    /// </summary>
    cAnimation2D animacionDestello;

    /// <summary>
    /// Countdown before the item can be picked up; until it reaches zero the item fades out and
    /// cannot be captured.
    /// </summary>
    cTimer temporizadorAntesDeSerUtil;
    #endregion

    //constructor
    public cItem2D(cBase baseVariable, SceneNode mainNode, string malla, Vector2 pos, Vector2 sca, bool dictionary)
        : base(baseVariable, mainNode, malla, "ManzanaVida", new animLimits(0, 15, 15), pos, sca, 1, dictionary)
    {
        DictIndex = 3;

        // Made with dictionary true, so frame names are not preassigned; it waits at
        // POSICIONATOMARPORCULO2D until a capture moves it.
        animacionDestello = new cAnimation2D(dBase, mainNode, cObject.defaultMalla, "Destello", new animLimits(0, 15, 15), POSICIONATOMARPORCULO2D, sca, RQG, true);
        animacionDestello.DictIndex = 3;

        temporizadorAntesDeSerUtil = new cTimer(dBase);

        // Leaves the type at nulo, so GestionarItemNulo keeps the item hidden until SetTipoItem
        // arms it.
        Reset();
    }

    //comprobar si un item es de un tipo generico
    public bool ItemActivado(cTipoItem tipo)
    {
        return tipoItem == tipo;
    }

    bool mancharPantalla;

    bool itemManchadorDePantalla;

    //establecer el tipo del item y gestionar que sea caja sorpresa o no
    public void SetTipoItem(cTipoItem tipo)
    {
        tipoItem = tipo;

        cajaSorpresa = dBase.Randomizer.GetRandomFloat(0, 100f) < probabilidadCajaSorpresa;

        // The second roll happens only for surprise boxes because && stops at a false
        // cajaSorpresa.
        itemManchadorDePantalla = cajaSorpresa && dBase.Randomizer.GetRandomFloat(0, 100f) < probabilidadItemManchadorDePantalla;
        Positionate();
        // Each arming draws a fresh waiting time between 5 and 60 on the timer.
        temporizadorAntesDeSerUtil.ActualTime = dBase.Randomizer.GetRandomInt(5, 60);

        // Must come after cajaSorpresa is decided, since it picks the box texture or the real item
        // texture from it.
        ColocarTextura();
    }

    private void Positionate()
    {
        bool debugCheck = true;

        while (debugCheck)
        {
            debugCheck = false;
            // X falls in -2048..2048 and Y in 2048..-2048, because Y subtracts the random value.
            randomPosicion.X = -2048f + dBase.Randomizer.GetRandomFloat(0, 4096f);
            randomPosicion.Y = +2048f - dBase.Randomizer.GetRandomFloat(0, 4096f);

            if (randomPosicion.X > 3100)
            {
                debugCheck = true;
            }
        }

        // Goes through the cObject2D setter, which moves the scene node and keeps its Z.
        Position2D = randomPosicion;
    }

    //item usado
    public bool Usado
    {
        get
        {
            return tipoItem == cTipoItem.usado;
        }
    }

    //resetear item
    public void Reset()
    {
        // Starting from zero lets UpdateIA fade the item back in once it becomes available.
        Fading = 0f;

        animacionDestello.Stop();
        animacionDestello.Fading = 0f;

        Position2D = POSICIONATOMARPORCULO2D;
        apuntadorAPlayerActivador = null;
        cajaSorpresa = false;
        tipoItem = cTipoItem.nulo;

        ColocarTextura();
    }

    /// <summary>
    /// Read-once flag: returns true a single time after a smearing item fires, then false until
    /// another one fires.
    /// </summary>
    public bool MancharPantalla
    {
        get
        {
            if (mancharPantalla)
            {
                mancharPantalla = false;
                return true;
            }
            else
            {
                return false;
            }

        }
    }

    //devuelve si un item es automatico
    private bool EsUnItemAutomatico()
    {
        // Automatic types apply as soon as they are captured; the others wait for the player's
        // ActivarItem.
        switch (tipoItem)
        {
            case cTipoItem.manzanaVidaParcial:
                return true;
            case cTipoItem.manzanaVidaTotal:
                return true;
            case cTipoItem.reloj:
                return true;
            case cTipoItem.mataFantasmas:
                return false;
            case cTipoItem.llamaPoder:
                return false;
            case cTipoItem.vidaExtra:
                return true;
            case cTipoItem.campoFuerza:
                return false;
            default:
                return false;
        }
    }

    public void SetearYGestionarTexturaActualEnHudParaPlayers(cHud hudJugador, List<cFantasma2D> fantasmaList, cTerrain2D terreno, cTimer temporizadorPartida, cPlayer player, cManejadorOnomatopeyas manejadorOnomatopeyas)
    {
        //es capturado por un player
        if (apuntadorAPlayerActivador != null)
        {
            //activar el item y desactivarlo para el player
            BaseTextureName = GetTexturaRealItem();

            // TextureName still holds the frame built by this cycle's Update from the earlier base
            // name; the real item name takes effect from the next Update, and this runs every
            // cycle while captured.
            hudJugador.SetTextureForItemCapturado(TextureName);

            if (apuntadorAPlayerActivador.ActivarItem || EsUnItemAutomatico() || itemManchadorDePantalla)
            {
                // A smearing box applies no effect; it marks the item used, sets the player's
                // texture to "invisible" as Activar does, and raises the one-shot screen flag.
                if (itemManchadorDePantalla)
                {
                    tipoItem = cTipoItem.usado;
                    apuntadorAPlayerActivador.TextureName = "invisible";
                    mancharPantalla = true;
                    itemManchadorDePantalla = false;
                }
                else
                {
                    Activar(fantasmaList, terreno, temporizadorPartida, player, manejadorOnomatopeyas);
                }

                // Clears the HUD slot and releases the player; since the type is now usado, the
                // item cannot be captured again.
                hudJugador.SetTextureForItemCapturado("invisible");
                apuntadorAPlayerActivador = null;
            }
        }
    }

    private void ColocarTextura()
    {
        if (cajaSorpresa)
        {
            BaseTextureName = "CajaSorpresa";
        }
        else
        {
            // The default branch covers nulo and usado, which both fall back to "CajaSorpresa".
            BaseTextureName = GetTexturaRealItem();
        }
    }

    private string GetTexturaRealItem()
    {
        switch (tipoItem)
        {
            case cTipoItem.manzanaVidaParcial:
                return "ManzanaParcial";
            case cTipoItem.manzanaVidaTotal:
                return "ManzanaVida";
            case cTipoItem.reloj:
                return "Reloj";
            case cTipoItem.mataFantasmas:
                return "MataFantasmas";
            case cTipoItem.llamaPoder:
                return "Llama";
            case cTipoItem.vidaExtra:
                return "VidaExtra";
            case cTipoItem.campoFuerza:
                return "Fuerza";
            default:
                return "CajaSorpresa";
        }
    }
    //activar item y desactivarlo para el player
    private void Activar(List<cFantasma2D> fantasmaList, cTerrain2D terreno, cTimer temporizadorPartida, cPlayer player, cManejadorOnomatopeyas manejadorOnomatopeyas)
    {
        switch (tipoItem)
        {
            case cTipoItem.manzanaVidaParcial:
                // Adds between 25 and 50; the PorcentajeVida setter caps the result at 100.
                apuntadorAPlayerActivador.PorcentajeVida += dBase.Randomizer.GetRandomFloat(25, 50);
                break;
            case cTipoItem.manzanaVidaTotal:
                apuntadorAPlayerActivador.PorcentajeVida = 100;
                break;
            case cTipoItem.reloj:
                // Adds 10 to the match timer's current time.
                temporizadorPartida.ActualTime += 10;
                break;
            case cTipoItem.mataFantasmas:

                for (int i = 0; i < fantasmaList.Count; i++)
                {
                    fantasmaList[i].Matar();
                }

                break;
            case cTipoItem.llamaPoder:
                // The life value before the effect is stored next to the random duration of 10 to
                // 30.
                apuntadorAPlayerActivador.TiempoPlayersConLlamaPoder = dBase.Randomizer.GetRandomFloat(10, 30);
                apuntadorAPlayerActivador.VidaPlayersAntesDeLlamaPoderActivado = apuntadorAPlayerActivador.PorcentajeVida;

                break;
            case cTipoItem.vidaExtra:
                apuntadorAPlayerActivador.NumeroVidasPlayers++;
                break;
            case cTipoItem.campoFuerza:
                apuntadorAPlayerActivador.TiempoPlayersConCampoDeFuerza = dBase.Randomizer.GetRandomFloat(10, 30);
                apuntadorAPlayerActivador.VidaPlayersAntesDeCampoDeFuerzaActivado = apuntadorAPlayerActivador.PorcentajeVida;
                break;
        }

        // Each type ends here marked used, so Usado turns true and capture is blocked.
        tipoItem = cTipoItem.usado;
        apuntadorAPlayerActivador.TextureName = "invisible";
    }

    private void GestionarActivacion(cPlayer jugador, List<cFantasma2D> fantasmaList, cTerrain2D terreno, cHud hudJugador, cTimer temporizadorPartida)
    {
        if (!Usado && apuntadorAPlayerActivador == null)
        {
            // Capture needs the timer at zero, the player within Scale.X / 2 of the item's centre
            // and an empty HUD slot; for example, Scale.X 128 gives a radius of 64.
            if (!Usado && temporizadorAntesDeSerUtil.GetZero())
            {
                if (dBase.Basics.InRadius2D(jugador.Position2D, Position2D, Scale.X / 2) && !hudJugador.ItemCapturado)
                {
                    apuntadorAPlayerActivador = jugador;
                    // The item vanishes at once while the flash takes its place, drawn one render
                    // group above it.
                    Fading = 0;
                    animacionDestello.Play();
                    animacionDestello.Fading = 1;
                    animacionDestello.RQG = RQG + 1;
                    animacionDestello.Position2D = Position2D;
                }
            }
        }

        // The countdown ticks on every call, whether or not the item is captured.
        temporizadorAntesDeSerUtil.Update();
    }

    private void GestionarItemNulo()
    {
        if (tipoItem == cTipoItem.nulo)
        {
            position2D = POSICIONATOMARPORCULO2D;
            TextureName = "invisible";
        }
    }

    //update
    public void UpdateIA(cPlayer jugador, List<cFantasma2D> fantasmaList, cTerrain2D terreno, cHud hudJugador, cTimer temporizadorPartida, cManejadorOnomatopeyas manejadorOnomatopeyas)
    {
        // Calling Play each cycle keeps the item's own animation running even after it reaches its
        // end.
        Play();

        //update de vars
        Update();

        //fadings
        if (apuntadorAPlayerActivador != null)
        {
            // Fades out while held, used or still waiting, and fades in only when available, by
            // FSpeed / 1000 per call.
            DecrementarFading(1f);
        }
        else
        {
            if (!Usado && temporizadorAntesDeSerUtil.GetZero())
            {
                IncrementarFading(1f);
            }
            else
            {
                DecrementarFading(1f);
            }
        }

        animacionDestello.Update();
        // The flash's loop is never set, so it stops on reaching its last frame and is then
        // hidden.
        if (animacionDestello.GetEndState())
        {
            animacionDestello.Fading = 0f;
        }


        //gestion de activacion
        GestionarActivacion(jugador, fantasmaList, terreno, hudJugador, temporizadorPartida);

        //gestion de texturas en el HUD
        SetearYGestionarTexturaActualEnHudParaPlayers(hudJugador, fantasmaList, terreno, temporizadorPartida, jugador, manejadorOnomatopeyas);

        // Runs after the HUD step, so an item reset to nulo is hidden again every cycle.
        GestionarItemNulo();

        //RQG
        RQG = dBase.Basics.GetRQGInTerrain(Position2D, terreno);
    }
}
