/*
 * Draws the player's heads-up display: lives and score counters, a captured-item icon, three bars
 * (ray charge, life, stamina), a minimap marker and a full-screen night overlay. Each bar is built
 * from a symbol, a frame and a fill sprite. The constructor builds every sprite at
 * POSICIONATOMARPORCULO2D with zero fading. Activate lays the sprites out and Desactivate moves
 * them back; each is guarded by a flag, so repeated calls do nothing until the opposite call runs.
 * UpdateIA is the per-update step: it refreshes counters, resizes fills, picks ray textures, moves
 * the minimap marker and eases the night overlay toward the target, minimum and forced-light timer
 * that ActivarCapaNocturna, DesactivarCapaNocturna and ForzarLuz set.
 */
using Microsoft.Xna.Framework;

public class cHud
{
    private cBase dBase;
    /// <summary>
    /// Score shown on screen. UpdateIA moves it toward the real score instead of jumping, and it is
    /// a float so fractional FSpeed steps accumulate.
    /// </summary>
    private float puntosObtenidosAMostrar;


    /// <summary>
    /// Guard flags pairing Activate and Desactivate: each method re-arms the other's flag and runs
    /// its own layout only once until then.
    /// </summary>
    private bool notActivatedYet = true;
    private bool notDesactivatedYet = true;


    /// <summary>
    /// Overlay fading that UpdateIA holds while light is forced or the HUD is inactive. ForzarLuz
    /// sets it, and both overlay toggles reset it to 0.
    /// </summary>
    private float valorMinimoCapaNocturna;
    /// <summary>
    /// Fading that UpdateIA eases the overlay toward when nothing forces light.
    /// </summary>
    private float valorCapaNocturna;

    private cBasic2DObject capaNocturna;

   
    private bool capaNocturnaActiva;
    /// <summary>
    /// Counts down a forced-light period. While it is not at zero, UpdateIA pins the overlay at
    /// valorMinimoCapaNocturna.
    /// </summary>
    private cTimer temporizadorLuzForzada;

    private cCypher2D marcadorNumeroVidasPlayers;
    private cCypher2D marcadorPuntosObtenidosPlayers;


      
    private cBasic2DObject itemCapturado;


    private cBasic2DObject barraRayo_simbolo;
    private cBasic2DObject barraRayo_pila;
    private cBasic2DObject barraRayo_relleno;

    private cBasic2DObject barraVida_simbolo;
    private cBasic2DObject barraVida_pila;
    private cBasic2DObject barraVida_relleno;

    private cBasic2DObject barraResistencia_simbolo;
    private cBasic2DObject barraResistencia_pila;
    private cBasic2DObject barraResistencia_relleno;

    private cBasic2DObject miniPlayer;


    public cHud(cBase baseVariable)
    {
        this.dBase = baseVariable;

        // Full-screen 1024x768 overlay centred at (512, -384). SetGlobalFading, Activate and
        // Desactivate never touch it; only the night methods and UpdateIA drive it.
        this.capaNocturna = new cBasic2DObject(dBase, "fondoNoche", new Vector2(512, -384), new Vector2(1024,768), 27, true);


        this.capaNocturna.Fading = 0.0f;

        

        #region Instanciacion de las imagenes y cifras

        
        this.temporizadorLuzForzada = new cTimer(dBase);

        this.marcadorNumeroVidasPlayers = new cCypher2D(dBase, cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(18, 18), 4, 31);
        this.marcadorPuntosObtenidosPlayers = new cCypher2D(dBase, cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(18, 18), 4, 31);
       

        // The texture name "invisible" doubles as the empty marker, and ItemCapturado,
        // DesactivateItem and Desactivate all rely on it.
        this.itemCapturado = new cBasic2DObject(dBase, "invisible", cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(60, 60), 31, true);


        Vector2 dimensionesBarraCombustible = new Vector2(120, 30);
        Vector2 dimensionesSimboloBarra = new Vector2(40, 40);

        this.barraRayo_simbolo = new cBasic2DObject(dBase, "guiRayo_rojo", cGenericMovable.POSICIONATOMARPORCULO2D, dimensionesSimboloBarra, 30, true);
        this.barraRayo_pila = new cBasic2DObject(dBase, "hud_pila", cGenericMovable.POSICIONATOMARPORCULO2D, dimensionesBarraCombustible, 31, true);
        this.barraRayo_relleno = new cBasic2DObject(dBase, "hud_barraPoder_rojo", cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(100, 40), 30, true);

        this.barraVida_simbolo = new cBasic2DObject(dBase, "simboloBarraEnergia", cGenericMovable.POSICIONATOMARPORCULO2D, dimensionesSimboloBarra, 30, true);
        this.barraVida_pila = new cBasic2DObject(dBase, "hud_pila", cGenericMovable.POSICIONATOMARPORCULO2D, dimensionesBarraCombustible, 31, true);
        this.barraVida_relleno = new cBasic2DObject(dBase, "hud_barraPoder_estandar", cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(100, 40), 30, true);

        this.barraResistencia_simbolo = new cBasic2DObject(dBase, "indicadorCorredor", cGenericMovable.POSICIONATOMARPORCULO2D, dimensionesSimboloBarra, 30, true);
        this.barraResistencia_pila = new cBasic2DObject(dBase, "hud_pila", cGenericMovable.POSICIONATOMARPORCULO2D, dimensionesBarraCombustible, 31, true);
        this.barraResistencia_relleno = new cBasic2DObject(dBase, "hud_barraPoder_estandar", cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(100, 40), 30, true);

        // miniPlayer gets no ViewIndex below and no place in Activate. UpdateIA positions it on
        // each update while active.
        this.miniPlayer = new cBasic2DObject(dBase, "cabezaPersonajeRadar", cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(20, 20), 8901, true);
        #endregion

        this.notActivatedYet = true;
        this.notDesactivatedYet = true;
        


        this.marcadorNumeroVidasPlayers.ViewIndex = (int)cBase.tView.normalView1;
        this.marcadorPuntosObtenidosPlayers.ViewIndex = (int)cBase.tView.normalView1;

        this.itemCapturado.ViewIndex = (int)cBase.tView.normalView1;

        this.barraRayo_simbolo.ViewIndex = (int)cBase.tView.normalView1;
        this.barraRayo_pila.ViewIndex = (int)cBase.tView.normalView1;
        this.barraRayo_relleno.ViewIndex = (int)cBase.tView.normalView1;

        this.barraVida_simbolo.ViewIndex = (int)cBase.tView.normalView1;
        this.barraVida_pila.ViewIndex = (int)cBase.tView.normalView1;
        this.barraVida_relleno.ViewIndex = (int)cBase.tView.normalView1;

        this.barraResistencia_simbolo.ViewIndex = (int)cBase.tView.normalView1;
        this.barraResistencia_pila.ViewIndex = (int)cBase.tView.normalView1;
        this.barraResistencia_relleno.ViewIndex = (int)cBase.tView.normalView1;

        // Everything starts fully faded. UpdateIA fades in only the minimap marker, so the other
        // sprites stay at 0 until SetGlobalFading is called with another value.
        this.SetGlobalFading(0.0f);
    }

    public bool ItemCapturado
    {
        get
        {
            return (this.itemCapturado.TextureName != "invisible");
        }
    }

    public void SetTextureForItemCapturado(string itemText)
    {
        this.itemCapturado.TextureName = itemText;
    }

    /// <summary>
    /// Applies one fading to every HUD sprite except the night overlay. miniPlayer is included even
    /// though UpdateIA also fades it each update.
    /// </summary>
    public void SetGlobalFading(float f)
    {
        this.marcadorNumeroVidasPlayers.Fading = f;
        this.marcadorPuntosObtenidosPlayers.Fading = f;

        this.itemCapturado.Fading = f;


        this.barraRayo_simbolo.Fading = f;
        this.barraRayo_pila.Fading = f;
        this.barraRayo_relleno.Fading = f;

        this.barraVida_simbolo.Fading = f;
        this.barraVida_pila.Fading = f;
        this.barraVida_relleno.Fading = f;

        this.barraResistencia_simbolo.Fading = f;
        this.barraResistencia_pila.Fading = f;
        this.barraResistencia_relleno.Fading = f;

        this.miniPlayer.Fading = f;
    }

    public void Activate()
    {
        // Re-arms Desactivate so that its reset runs once on the next call.
        this.notDesactivatedYet = true;

        if (this.notActivatedYet == true)
        {
            this.notActivatedYet = false;

            // Only counters, the item icon, symbols and frames are placed here. UpdateIA positions
            // each fill from its frame on every update.
            this.marcadorNumeroVidasPlayers.Position2D = new Vector2(800, -685);
            this.marcadorPuntosObtenidosPlayers.Position2D = new Vector2(890, -690);

            this.itemCapturado.Position2D = new Vector2(685, -650);


            this.barraVida_simbolo.Position2D = new Vector2(310, -620);
            this.barraVida_pila.Position2D = new Vector2(390, -620);

            this.barraRayo_simbolo.Position2D = new Vector2(310, -660);
            this.barraRayo_pila.Position2D = new Vector2(390, -660);

            this.barraResistencia_simbolo.Position2D = new Vector2(490, -660);
            this.barraResistencia_pila.Position2D = new Vector2(570, -660);


        }
    }

    public void ActivarCapaNocturna()
    {
        // The overlay jumps to its 0.7 target at once, with no fade-in. The minimum starts at 0
        // until ForzarLuz raises it.
        this.capaNocturnaActiva = true;

        this.capaNocturna.Fading = 0.7f;
        this.valorCapaNocturna = 0.7f;
        this.valorMinimoCapaNocturna = 0.0f;

    }

    public void DesactivarCapaNocturna()
    {
        // With target and minimum at 0 and the flag off, UpdateIA keeps decrementing the overlay
        // by 2.0 each update.
        this.capaNocturnaActiva = false;
        this.capaNocturna.Fading = 0.0f;
        this.valorCapaNocturna = 0.0f;
        this.valorMinimoCapaNocturna = 0.0f;
    }

    public void DesactivateItem()
    {
        this.itemCapturado.TextureName = "invisible";
    }


    public void Desactivate()
    {
        // Re-arms Activate so that the next call lays the HUD out again.
        this.notActivatedYet = true;

        if (this.notDesactivatedYet == true)
        {
            this.notDesactivatedYet = false;

            this.itemCapturado.TextureName = "invisible";



            this.marcadorNumeroVidasPlayers.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
            this.marcadorPuntosObtenidosPlayers.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;

            this.itemCapturado.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;

            this.barraRayo_simbolo.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
            this.barraRayo_pila.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
            this.barraRayo_relleno.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;

            this.barraVida_simbolo.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
            this.barraVida_pila.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
            this.barraVida_relleno.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;

            this.barraResistencia_simbolo.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
            this.barraResistencia_pila.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
            this.barraResistencia_relleno.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;


            this.miniPlayer.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;


            // Fading returns to 0 along with the positions, and Activate does not restore it.
            this.SetGlobalFading(0.0f);
        }
    }

    public void ForzarLuz(bool forzarTotal, float valorMinimo, float tiempo)
    {
        // Without the night overlay, forcing light has no effect and the timer is left untouched.
        if (this.capaNocturnaActiva == true)
        {
            // A total forcing always overwrites the minimum, even while another forcing is
            // running. A partial one sets it only when no forcing is running. Example: a partial
            // call with 0.3 during a total forcing at 0.0 keeps 0.0.
            if (forzarTotal == true)
            {

                this.valorMinimoCapaNocturna = valorMinimo;

            }
            else
            {
                //si la forzada no es total con que el temporizador sea true se actualiza suficiente
                if (this.temporizadorLuzForzada.GetZero() == true)
                {

                    this.valorMinimoCapaNocturna = valorMinimo;
                }
            }

            // The timer restarts at tiempo in both branches, so a partial call can prolong a running
            // forcing while keeping its earlier minimum.
            this.temporizadorLuzForzada.ActualTime = tiempo;
        }
    }

    public void UpdateIA(cPlayer jugador, bool active, int puntosObtenidosEnJuego, cGenericMovable fondoRadar, cTerrain2D terreno, int numeroFantasmasVivos)
    {
        #region Actualizacion del texto en los marcadores

        this.marcadorNumeroVidasPlayers.SetValue(jugador.NumeroVidasPlayers);

        // The displayed score climbs by FSpeed per update and drops at once if the real score
        // falls. Example: shown 100, real 103, FSpeed 2 gives 102, then 104, clamped to 103.
        if (this.puntosObtenidosAMostrar > puntosObtenidosEnJuego)
        {
            this.puntosObtenidosAMostrar = puntosObtenidosEnJuego;
        }
        else
        {
            this.puntosObtenidosAMostrar += this.dBase.FSpeed;

            if (this.puntosObtenidosAMostrar > puntosObtenidosEnJuego)
            {
                this.puntosObtenidosAMostrar = puntosObtenidosEnJuego;
            }
        }

        // The cast truncates, so 102.9 shows as 102.
        this.marcadorPuntosObtenidosPlayers.SetValue((int)this.puntosObtenidosAMostrar);

        #endregion

        // Each fill is its frame's width scaled by a percentage over 100, then shifted so its left
        // edge meets the frame's left edge. Example: a frame at X 390 with Scale2D.X 120 and
        // charge 50 gives width 60 at X 390 - 60 + 30 = 360, spanning 330 to 390.
        this.barraRayo_relleno.Scale2D = new Vector2(this.barraRayo_pila.Scale2D.X * jugador.Aspirador.CargaRayos / 100.0f, this.barraRayo_pila.Scale2D.Y);
        this.barraRayo_relleno.Position2D = new Vector2(this.barraRayo_pila.Position2D.X - this.barraRayo_pila.Scale2D.X / 2.0f + this.barraRayo_relleno.Scale2D.X / 2.0f, this.barraRayo_pila.Position2D.Y);

        // The int cast truncates the life percentage before scaling, so 49.9 fills as 49.
        this.barraVida_relleno.Scale2D = new Vector2(this.barraVida_pila.Scale2D.X * (int)jugador.PorcentajeVida / 100.0f, this.barraVida_pila.Scale2D.Y);
        this.barraVida_relleno.Position2D = new Vector2(this.barraVida_pila.Position2D.X - this.barraVida_pila.Scale2D.X / 2.0f + this.barraVida_relleno.Scale2D.X / 2.0f, this.barraVida_pila.Position2D.Y);

        this.barraResistencia_relleno.Scale2D = new Vector2(this.barraResistencia_pila.Scale2D.X * jugador.PorcentajeResistencia / 100.0f, this.barraResistencia_pila.Scale2D.Y);
        this.barraResistencia_relleno.Position2D = new Vector2(this.barraResistencia_pila.Position2D.X - this.barraResistencia_pila.Scale2D.X / 2.0f + this.barraResistencia_relleno.Scale2D.X / 2.0f, this.barraResistencia_pila.Position2D.Y);

        // Ray types not listed keep the textures set on an earlier update. Both BFG types share
        // one look.
        switch (jugador.Aspirador.TipoRayo)
        {
            case cAspirador.cTipoRayo.rayoAzul:
                this.barraRayo_simbolo.TextureName = "guiRayo_azul";
                this.barraRayo_relleno.TextureName = "hud_barraPoder_azul";
                break;
            case cAspirador.cTipoRayo.rayoVerde:
                this.barraRayo_simbolo.TextureName = "guiRayo_verde";
                this.barraRayo_relleno.TextureName = "hud_barraPoder_verde";
                break;
            case cAspirador.cTipoRayo.rayoRojo:
                this.barraRayo_simbolo.TextureName = "guiRayo_rojo";
                this.barraRayo_relleno.TextureName = "hud_barraPoder_rojo";
                break;

            case cAspirador.cTipoRayo.rayoFuego:
                this.barraRayo_simbolo.TextureName = "guiRayo_fuego";
                this.barraRayo_relleno.TextureName = "hud_barraPoder_fuego";
                break;

            case cAspirador.cTipoRayo.rayoBFGRapido:
                this.barraRayo_simbolo.TextureName = "guiRayo_bfg";
                this.barraRayo_relleno.TextureName = "hud_barraPoder_bfg";
                break;
            case cAspirador.cTipoRayo.rayoBFGLento:
                this.barraRayo_simbolo.TextureName = "guiRayo_bfg";
                this.barraRayo_relleno.TextureName = "hud_barraPoder_bfg";
                break;
        }


        if (active == true)
        {
            this.miniPlayer.IncrementarFading(this.dBase.FSpeed);
            // Maps the player's world position into the radar: component-wise division by the
            // terrain's scale, times 200. Example: a player at (500, -250) on terrain scale (1000,
            // 1000) lands at fondoRadar's position plus (100, -50).
            this.miniPlayer.Position2D = fondoRadar.Position2D + 200 * jugador.Position2D / terreno.Scale2D;
            this.miniPlayer.DiffuseColor = jugador.DiffuseColor;

        }
        else
        {
            // When inactive, the marker only fades out and keeps its last position and colour.
            this.miniPlayer.DecrementarFading(this.dBase.FSpeed);
        }

        if (this.capaNocturnaActiva == true)
        {
            // Easing runs only when the HUD is active and no forced light is running. The 1.0
            // steps are clamped so the fading settles exactly on valorCapaNocturna instead of
            // overshooting.
            if (active == true && (this.temporizadorLuzForzada.GetZero() == true))
            {
                if (this.capaNocturna.Fading > this.valorCapaNocturna)
                {
                    this.capaNocturna.DecrementarFading(1.0f);
                    if (this.capaNocturna.Fading < this.valorCapaNocturna)
                    {
                        this.capaNocturna.Fading = this.valorCapaNocturna;
                    }

                }
                else
                {
                    if (this.capaNocturna.Fading < this.valorCapaNocturna)
                    {
                        this.capaNocturna.IncrementarFading(1.0f);
                        if (this.capaNocturna.Fading > this.valorCapaNocturna)
                        {
                            this.capaNocturna.Fading = this.valorCapaNocturna;
                        }

                    }

                }

            }
            else
            {
                // While light is forced or the HUD is inactive, the overlay jumps straight to the
                // minimum with no easing.
                this.capaNocturna.Fading = this.valorMinimoCapaNocturna;
            }
        }
        else
        {
            // With the night overlay off, it fades out by 2.0 per update.
            this.capaNocturna.DecrementarFading(2.0f);
        }


        // The timer advances only after the checks above. A ForzarLuz call made before this update
        // already counts as a running forcing here.
        this.temporizadorLuzForzada.Update();
    }


}
