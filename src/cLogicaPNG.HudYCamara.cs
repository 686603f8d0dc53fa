/*
 * Runs the per-frame ghost pass, the HUD and the player-following camera for the game logic.
 * UpdateFantasmas first applies the player's explosion, stomping, hits and burning to every ghost.
 * It then runs each ghost's AI with chain explosions, counts the living ghosts and awards combo
 * points from the drop in that count every half second. LoadHud, LoadCamera and LoadPlayers build
 * the objects that UpdateHud and UpdateCamera change each frame, so fantasmaList and terreno must
 * already be filled before they load. The camera is placed from the sum of three spline outputs
 * (target, offset, convulsion shake) plus a player zoom added only on Z.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

public partial class cLogicaPNG 
{
    /// <summary>
    /// Counts living ghosts each call, but turns the count into a combo only when
    /// temporizadorCombos reaches zero. The score is the drop since the previous reading: 20 alive
    /// before and 13 now gives 7, which falls in the 5 to 9 band and pays 250 points with the
    /// superCombo popup. A drop of 0 or 1, or a rise (negative difference), pays nothing.
    /// </summary>
    private void CalcularNumeroFantasmasPorNivel()
    {
        //calcular los fantasmas vivos
        numeroFantasmasVivos = 0;
        for (int i = 0; i < fantasmaList.Count; i++)
        {
            // Dead ghosts and ghosts of type inhabilitado are left out of the live count.
            if (!fantasmaList[i].EsTipoFantasmaMuerto && !fantasmaList[i].EsTipoFantasma(cFantasma2D.cTipoFantasma.inhabilitado))
            {
                numeroFantasmasVivos++;
            }
        }

        if (temporizadorCombos.GetZero())
        {
            // While the player is dead for scoring, the baseline is not updated, so ghosts lost in
            // that time all count toward the first combo read after the player recovers.
            if (!jugador.MuertoParaPuntuar())
            {
                // Rearms the window so combos are measured over half-second slices.
                temporizadorCombos.ActualTime = 0.5f;
                diferenciaFantasmas = (numeroFantasmasVivosAntesDeUltimaLectura - numeroFantasmasVivos);
                // Baseline for the next window; must be stored after the difference is taken.
                numeroFantasmasVivosAntesDeUltimaLectura = numeroFantasmasVivos;

                // Differences above MAX_FANTASMAS_DEFINIDOS get no reward at all, not even the top
                // band.
                if (diferenciaFantasmas <= MAX_FANTASMAS_DEFINIDOS)
                {
                    // Bands are tested from highest to lowest so each drop pays only its top band:
                    // 15+ gives 1000, 10 to 14 gives 500, 5 to 9 gives 250, 2 to 4 gives 100.
                    if (diferenciaFantasmas >= 15)
                    {
                        jugador.PuntosObtenidosEnJuego += 1000;
                        manejadorOnomatopeyas.NuevaOnomatopeya(jugador.Position2D, "ultraCombo", cManejadorOnomatopeyas.cSonido.s_ultraCombo, 100, 2.0f);
                    }
                    else if (diferenciaFantasmas >= 10)
                    {
                        jugador.PuntosObtenidosEnJuego += 500;
                        manejadorOnomatopeyas.NuevaOnomatopeya(jugador.Position2D, "megaCombo", cManejadorOnomatopeyas.cSonido.s_megaCombo, 100, 2.0f);
                    }
                    else if (diferenciaFantasmas >= 5)
                    {
                        jugador.PuntosObtenidosEnJuego += 250;
                        manejadorOnomatopeyas.NuevaOnomatopeya(jugador.Position2D, "superCombo", cManejadorOnomatopeyas.cSonido.s_superCombo, 100, 2.0f);
                    }
                    else if (diferenciaFantasmas >= 2)
                    {
                        jugador.PuntosObtenidosEnJuego += 100;
                        manejadorOnomatopeyas.NuevaOnomatopeya(jugador.Position2D, "combo", cManejadorOnomatopeyas.cSonido.s_combo, 100, 2.0f);
                    }

                }
            }
        }
        // Ticks every call whether or not a combo was read, after any rearm above.
        temporizadorCombos.Update();

    }

    //Actualización de los personajes en paralelo
    public void UpdateThreadedFantasmas()
    {
        // Cleared first and set back to true only at the very end, after the live count.
        dBase.FantasmasThreadFinished = false;
       
        //DAÑO
        for (int i = 0; i < fantasmaList.Count; i++) 
        {           
            // A player explosion kills every ghost that is not already dead and lies within
            // RADIO_EXPLOSION_FANTASMA of the player.
            if (jugador.Explosionado && !fantasmaList[i].EsTipoFantasmaMuerto && Math.Abs(Vector2.Distance(jugador.Position2D, fantasmaList[i].Position2D)) < RADIO_EXPLOSION_FANTASMA) 
            {
                fantasmaList[i].MatarConExplosion(jugador.Position2D);
            }            
            // Every ghost is checked against the player for stomping, hits and burning, whether or
            // not an explosion happened.
            fantasmaList[i].ComprobarPisoteadoVerde(jugador);
            fantasmaList[i].ComprobarGolpeoGordoOToxicoOZombie(jugador);
            fantasmaList[i].ComprobarQuemadoDeZombie(jugador);
        }
        if (jugador.Quemando)
        {
            // Lights the HUD when the player is burning, after all ghosts have been checked this
            // frame.
            hudJugador.ForzarLuz(false, 0.55f, 0.05f);
        }
        // Reset after the loop so every ghost saw the same burning and explosion state; clearing
        // Explosionado makes a player explosion act on one pass only.
        jugador.ResetAspiradorQuemando();
        jugador.Explosionado = false;


        //MOVIMIENTO POR IA
        for (int i = 0; i < fantasmaList.Count; i++) 
        {
            // The target is null while the player is dead or standing in the portal, so the AI
            // gets no one to chase; otherwise every ghost gets the player.
            if (jugador.Muerto() || jugador.InPortal(terreno))
            {
                targetActualFantasma = null;               
            }
            else
            {
                targetActualFantasma = jugador;
            }
            // The level difficulty enum is passed to the AI as an int, together with the remaining
            // match time.
            fantasmaList[i].UpdateIA((int)nivelDificultadActual, targetActualFantasma, terreno, temporizadorPartidaRestante);




            // Chain explosion: a ghost that exploded during its AI update kills every other
            // non-dead ghost within the same radius of its own position.
            if (fantasmaList[i].Explosionado)
            {
                for (int j = 0; j < fantasmaList.Count; j++)
                {
                    // i != j keeps the exploding ghost from killing itself through this check.
                    if (i != j
                        && !fantasmaList[j].EsTipoFantasmaMuerto
                        && Math.Abs(Vector2.Distance(fantasmaList[i].Position2D, fantasmaList[j].Position2D)) < RADIO_EXPLOSION_FANTASMA)
                    {
                        fantasmaList[j].MatarConExplosion(fantasmaList[i].Position2D);
                    }
                }
            }
        }



        //numero fantasmas vivos
        CalcularNumeroFantasmasPorNivel();
        // Set only after the live count so readers never see a finished flag with a stale count.
        dBase.FantasmasThreadFinished = true;
    }

    /// <summary>
    /// Plain synchronous wrapper around the ghost pass.
    /// </summary>
    public void UpdateFantasmas()
    {
        UpdateThreadedFantasmas();
    }

    /// <summary>
    /// Builds every HUD object; fantasmaList must be filled first, because one radar icon is made
    /// per ghost.
    /// </summary>
    private void LoadHud()
    {
        dBase.LoadingText = "HUD";
     
        // Default size of the time marker, reused as the rest pose of the heartbeat spline.
        escalaPorDefectoMarcadorTiempoRestantePartida = new Vector2(18,18);

        // Five scale keys, two at rest, one at 30x30 and two at rest again, trace a pulse from 18
        // up to 30 and back; UpdateHud plays it in the last ten seconds.
        splineLatidoMarcadorTiempoRestantePartida = new cSpline(dBase);
        splineLatidoMarcadorTiempoRestantePartida.AddPoint2D(escalaPorDefectoMarcadorTiempoRestantePartida, false);
        splineLatidoMarcadorTiempoRestantePartida.AddPoint2D(escalaPorDefectoMarcadorTiempoRestantePartida, false);
        splineLatidoMarcadorTiempoRestantePartida.AddPoint2D(new Vector2(30, 30), false);
        splineLatidoMarcadorTiempoRestantePartida.AddPoint2D(escalaPorDefectoMarcadorTiempoRestantePartida, false);
        splineLatidoMarcadorTiempoRestantePartida.AddPoint2D(escalaPorDefectoMarcadorTiempoRestantePartida, true);

        // Numeric markers for time left, live ghost count and level number.
        marcadorTiempoRestantePartida = new cCypher2D(dBase, new Vector2(802, -560), escalaPorDefectoMarcadorTiempoRestantePartida, 4, 31);
        marcadorNumeroFantasmasVivos = new cCypher2D(dBase, new Vector2(999512, -740), new Vector2(50, 50), 4, 31);
        marcadorNivelJuego = new cCypher2D(dBase, new Vector2(999512, -680), new Vector2(50, 50), 4, 31);

        // Starts invisible; SetHudFading decides later whether the tutorial banner shows.
        fondoPasarTutorial = new cBasic2DObject(dBase, "pasarTutorial", new Vector2(790, -320), new Vector2(100,100),29, true);
        fondoPasarTutorial.Fading = 0;

        fondoPressStartToPause = new cBasic2DObject(dBase, "_PNG/fondoPressStartToPause", new Vector2(550, -610), new Vector2(160,40),29, false);
        fondoPressStartToPause.Fading = 0;


        // The radar is 200x200, matching the factor 200 used when world positions are mapped onto
        // it.
        fondoRadar = new cBasic2DObject(dBase, "radar_a", new Vector2(180, -600), new Vector2(200, 200), 8500, true);
        fondoHudPrincipal = new cBasic2DObject(dBase, "hudPrincipal_neutro", new Vector2(780, -560), new Vector2(300, 300), 28, true);


        // Radar icons for the ray machine, the character portal and the red-destruction machine
        // start hidden and are placed each frame by HudControlByPlayerNumber.
        fondoMaquinaRayos = new cBasic2DObject(dBase, "fondoMaquinaRayos", new Vector2(100, -620), new Vector2(25, 25), 8501, true);
        fondoMaquinaRayos.Fading = 0;
        fondoPortalPersonajes = new cBasic2DObject(dBase, "fondoPortalPersonajes", new Vector2(100, -620), new Vector2(25, 25), 8501, true);
        fondoPortalPersonajes.Fading = 0;
        fondoMaquinaDestruccionRojos = new cBasic2DObject(dBase, "fondoMaquinaDestruccionRojos", new Vector2(100, -620), new Vector2(25, 25), 8501, true);        
        fondoMaquinaDestruccionRojos.Fading = 0;

        

        hudJugador = new cHud(dBase);
        // One mini icon per ghost present now; UpdateHud and SetHudFading index miniFantasmaList
        // and fantasmaList with the same i, so both lists must keep the same count and order.
        for (int i = 0; i < fantasmaList.Count;i++ )
        {
            miniFantasmaList.Add(new cBasic2DObject(dBase, "FantasmaAzul_HaciaAbajo_0000", new Vector2(0, 0), new Vector2(20, 20), (8502+i), true));
        } 

        // Thirteen screen stains, each with an entry in four parallel lists (object, fade-out
        // speed, delay timer, target fading) that share the index.
        for (int i = 0; i < 13; i++) 
        {
            listaManchasPantalla.Add(new cBasic2DObject(dBase, "_PNG/manchaPantalla", cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(1, 1), (8600 + i), false));
            listaVelocidadesDesaparicionManchasPantalla.Add(1);
            listaTemporizadoresAntesDeQuitarManchasPantalla.Add(new cTimer(dBase));
            listaFadingObjetivoManchas.Add(0);
        }

        // Applies the current fadingHud so new objects start consistent with the HUD state.
        SetHudFading();



       
    }

    /// <summary>
    /// Any item whose MancharPantalla is set rerolls all thirteen stains at once; if several items
    /// are set in one frame, the last one's rolls win.
    /// </summary>
    private void GestionarActivacionManchasPantalla()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].MancharPantalla)
            {
                // One fall speed and one delay are rolled per item and shared by all stains it
                // triggers.
                float velocidadDesvanecido = dBase.Randomizer.GetRandomFloat(5, 20);
                float tiempoAntesDeGestionarSalida = dBase.Randomizer.GetRandomFloat(0.1f, 2.0f);
                for (int j = 0; j < listaManchasPantalla.Count; j++)
                {
                    // X lands roughly between -150 and 1024, Y between -768 and 150.
                    posicionActualManchaPantalla.X = (-150 + dBase.Randomizer.GetRandomFloat(0, 1174));
                    posicionActualManchaPantalla.Y = (150 - dBase.Randomizer.GetRandomFloat(0, 918));
                    // Each stain fades in up to its own random opacity between 0.8 and 1.0.
                    listaFadingObjetivoManchas[j] = dBase.Randomizer.GetRandomFloat(0.8f, 1.0f);

                    // Fading is reset so the stain fades in again from nothing.
                    listaManchasPantalla[j].Fading = 0;
                    listaManchasPantalla[j].Position2D = posicionActualManchaPantalla;
                    listaTemporizadoresAntesDeQuitarManchasPantalla[j].ActualTime =  tiempoAntesDeGestionarSalida;

                    // One value is used for both axes, so stains stay square, 200 to 700 units on
                    // a side.
                    float randomTamanio = dBase.Randomizer.GetRandomFloat(200, 700);
                    escalaActualManchasPantalla.X = randomTamanio;
                    escalaActualManchasPantalla.Y = randomTamanio;
                    listaManchasPantalla[j].Scale2D = escalaActualManchasPantalla;

                    listaVelocidadesDesaparicionManchasPantalla[j] = velocidadDesvanecido;
                    System.Console.WriteLine(i + " -> " + listaManchasPantalla[j].Position2D + "   " + listaManchasPantalla[j].Scale2D);
                }
            }
        }          
    }
    /// <summary>
    /// Triggers new stains, then moves each one through its life: it fades in up to its target,
    /// waits for its delay timer, slides downward, and fades out once it passes Y = -450.
    /// </summary>
    private void UpdateManchasPantalla() 
    {
        GestionarActivacionManchasPantalla();
        for (int i = 0; i < listaManchasPantalla.Count; i++) 
        {
            if (listaManchasPantalla[i].Position2D.Y < -450)
            {
                // Below -450 the stain only fades out, by 0.5 per call.
                listaManchasPantalla[i].DecrementarFading(0.5f);
            }
            else
            {
                // Fade-in is clamped to the stain's rolled target rather than to 1.
                listaManchasPantalla[i].IncrementarFading(4);
                if (listaManchasPantalla[i].Fading > listaFadingObjetivoManchas[i])
                {
                    listaManchasPantalla[i].Fading = listaFadingObjetivoManchas[i];
                }
            }

            // Once the delay expires the stain slides down by speed * FSpeed / 100 per call; with
            // speed 10 and FSpeed 16 that is 1.6 units.
            if (listaTemporizadoresAntesDeQuitarManchasPantalla[i].GetZero()) 
            {
                posicionActualManchaPantalla = listaManchasPantalla[i].Position2D;
                posicionActualManchaPantalla.Y -= listaVelocidadesDesaparicionManchasPantalla[i] * dBase.FSpeed / 100;
                listaManchasPantalla[i].Position2D = posicionActualManchaPantalla;
             
            }
            // Ticks the delay timer after the check, every call.
            listaTemporizadoresAntesDeQuitarManchasPantalla[i].Update();
        }
    }
   
    /// <summary>
    /// Picks the main HUD texture from the controller; only the first match counts, in the order X,
    /// Y, A, B, left shoulder, right trigger, left trigger, right shoulder, and the neutral texture
    /// is used when nothing is pressed.
    /// </summary>
    private void GestionarTexturaHudPrincipal()
    {
        if (dBase.Input.GetGamepadState(true).Buttons.X == ButtonState.Pressed)
        {
            fondoHudPrincipal.TextureName = "hudPrincipal_rayoAzul";
        }
        else if (dBase.Input.GetGamepadState(true).Buttons.Y == ButtonState.Pressed)
        {
            fondoHudPrincipal.TextureName = "hudPrincipal_rayoLanzallamas";
        }
        else if (dBase.Input.GetGamepadState(true).Buttons.A == ButtonState.Pressed)
        {
            fondoHudPrincipal.TextureName = "hudPrincipal_rayoVerde";
        }
        else if (dBase.Input.GetGamepadState(true).Buttons.B == ButtonState.Pressed)
        {
            fondoHudPrincipal.TextureName = "hudPrincipal_rayoRojo";
        }
        
        
        else if (dBase.Input.GetGamepadState(true).Buttons.LeftShoulder == ButtonState.Pressed)
        {
            fondoHudPrincipal.TextureName = "hudPrincipal_rayoItem";
        }
       
        else if (dBase.Input.GetGamepadState(true).Triggers.Right > 0.0f)
        {
            fondoHudPrincipal.TextureName = "hudPrincipal_rayoBFG";
        }
        
        else if (dBase.Input.GetGamepadState(true).Triggers.Left > 0.0f)
        {
            fondoHudPrincipal.TextureName = "hudPrincipal_rayoPoder";
        }
       
        else if (dBase.Input.GetGamepadState(true).Buttons.RightShoulder == ButtonState.Pressed)
        {
            fondoHudPrincipal.TextureName = "hudPrincipal_rayoGolpe";
        }
        else
        {
            fondoHudPrincipal.TextureName = "hudPrincipal_neutro";
        }
    }
    /// <summary>
    /// Spreads fadingHud to every HUD element, with per-level exceptions, and is called both at
    /// load and every frame.
    /// </summary>
    private void SetHudFading()
    {
        //Textos
        marcadorTiempoRestantePartida.Fading = fadingHud;
        marcadorNumeroFantasmasVivos.Fading = fadingHud;
        marcadorNivelJuego.Fading = fadingHud;

        fondoRadar.Fading = fadingHud;     
        fondoHudPrincipal.Fading = fadingHud;

        // The tutorial banner shows only when the first level in the list is story mode,
        // nivelJuego is below 7 and sectorPruebas is off; listaDefinicionNivelesActual must not be
        // empty.
        fondoPasarTutorial.Fading = fadingHud;
        if ((nivelJuego >= 7)
            || (listaDefinicionNivelesActual[0].Tipo != cDefinicionNivel.cModoJuego.storyMode))
        {
            fondoPasarTutorial.Fading = 0;
        }
        if (sectorPruebas)
        {
            fondoPasarTutorial.Fading = 0;
        }
        fondoPressStartToPause.Fading = fadingHud;

        // With a valid level index, radar icons appear only if the level defines that element;
        // past the end of the list, all three follow fadingHud.
        if (nivelJuego < listaDefinicionNivelesActual.Count)
        {
            if (listaDefinicionNivelesActual[nivelJuego].defElementos.estacionCarga > 0)
            {
                fondoMaquinaRayos.Fading = fadingHud;
            }
            else
            {
                fondoMaquinaRayos.Fading = 0;
            }

            if (listaDefinicionNivelesActual[nivelJuego].defElementos.ghostMachine > 0)
            {
                fondoMaquinaDestruccionRojos.Fading = fadingHud;
            }
            else
            {
                fondoMaquinaDestruccionRojos.Fading = 0;
            }



            // Of the listed level types, only Rescate hides the portal icon; a type not listed
            // leaves the portal's fading unchanged.
            switch (listaDefinicionNivelesActual[nivelJuego].defNivel.tipoNivel)
            {
                case cDefinicionNivel.cTipoNivel.Normal:
                {
                    fondoPortalPersonajes.Fading = fadingHud;
                    break;
                }
                case cDefinicionNivel.cTipoNivel.Rescate:
                {                        
                    fondoPortalPersonajes.Fading = 0;
                    break;
                }

                case cDefinicionNivel.cTipoNivel.Survivor:
                {                        
                    fondoPortalPersonajes.Fading = fadingHud;
                    break;
                }

                case cDefinicionNivel.cTipoNivel.Carrera:
                {
                    fondoPortalPersonajes.Fading = fadingHud;
                    break;
                }           

                case cDefinicionNivel.cTipoNivel.DefenderZona:
                {
                    fondoPortalPersonajes.Fading = fadingHud;
                    break;
                }

                case cDefinicionNivel.cTipoNivel.EliminarJefeFinal:
                {
                    fondoPortalPersonajes.Fading = fadingHud;
                    break;
                }
            }
        }
        else
        {
            fondoMaquinaRayos.Fading = fadingHud;
            fondoPortalPersonajes.Fading = fadingHud;
            fondoMaquinaDestruccionRojos.Fading = fadingHud;
        }




        // Passes the same global fade on to the player's own HUD.
        hudJugador.SetGlobalFading(fadingHud);//Si se debe ver o no el hud del player

        for (int i = 0; i < fantasmaList.Count; i++)
        {
            // Dead ghosts' icons fade out by 4 per call, while living ghosts' icons follow the HUD
            // fade.
            if (fantasmaList[i].EsTipoFantasmaMuerto)
            {
                miniFantasmaList[i].DecrementarFading(4);
            }
            else
            {
                miniFantasmaList[i].Fading = fadingHud;
            }            
        }
        // With the HUD fully hidden, all stains are parked at POSICIONATOMARPORCULO2D.
        if (fadingHud <= 0)
        {
            for (int i = 0; i < listaManchasPantalla.Count; i++) 
            {
                listaManchasPantalla[i].Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
            }
        }
    }
    /// <summary>
    /// Maps world positions onto the radar as radar position + 200 * world / terrain scale; with a
    /// 4000x4000 terrain, a machine at (2000, -1000) sits 100 right and 50 down from the radar
    /// origin.
    /// </summary>
    private void HudControlByPlayerNumber()
    {
        hudJugador.Activate(); 

        fondoMaquinaRayos.Position2D = fondoRadar.Position2D + ((200 * terreno.RayMachine.Position2D) / terreno.Scale2D);
        fondoPortalPersonajes.Position2D = fondoRadar.Position2D + ((200 * terreno.PosicionPortalPersonaje) / terreno.Scale2D);
        fondoMaquinaDestruccionRojos.Position2D = fondoRadar.Position2D + ((200 * terreno.GhostMachine.Position2D) / terreno.Scale2D);
    }
    /// <summary>
    /// Per-level HUD reset; nivelJuego must index a valid level, because the list is read here
    /// without a bounds check.
    /// </summary>
    public void ResetHUD()
    {
        hudJugador.DesactivateItem();

        if (listaDefinicionNivelesActual[nivelJuego].defNivel.horaDelDia == cTerrain2D.DE_NOCHE)
        {
            hudJugador.ActivarCapaNocturna();
        }
        else
        {
            hudJugador.DesactivarCapaNocturna();
        }
        
        // Parks every stain so none carries over into the new level.
        for (int i = 0; i < listaManchasPantalla.Count; i++) 
        {
            listaManchasPantalla[i].Position2D =  cGenericMovable.POSICIONATOMARPORCULO2D;
        }
    }
    /// <summary>
    /// Moves fadingHud toward 1 by FSpeed/1000 per call while active and toward 0 four times as
    /// fast while inactive, clamped to 0 to 1; with FSpeed 16 it takes about 63 calls to show and
    /// about 16 to hide.
    /// </summary>
    private void UpdateHud(bool active)
    {      
        if (active)
        {
            fadingHud += dBase.FSpeed/1000;
            if (fadingHud >= 1) { fadingHud = 1; }

            // The heartbeat plays only strictly between 0 and 10 seconds left; at other times the
            // spline is restarted so the next beat starts from rest.
            if ((temporizadorPartidaRestante.ActualTime < 10)
                && (temporizadorPartidaRestante.ActualTime > 0))
            {
                //Hace que lata el marcador cuando quedan 10 segundos o menos.
                splineLatidoMarcadorTiempoRestantePartida.Update(6);
                marcadorTiempoRestantePartida.Scale2D = splineLatidoMarcadorTiempoRestantePartida.GetActualPoint2D();                
                marcadorTiempoRestantePartida.SetFontStyle("60_rojo");
                
            }
            else
            {
                splineLatidoMarcadorTiempoRestantePartida.Restart();
                marcadorTiempoRestantePartida.Scale2D = escalaPorDefectoMarcadorTiempoRestantePartida;
                marcadorTiempoRestantePartida.SetFontStyle("60_blanco");
            }
            // The int cast truncates, so 9.7 seconds shows as 9.
            marcadorTiempoRestantePartida.SetValue((int)temporizadorPartidaRestante.ActualTime);
            marcadorNumeroFantasmasVivos.SetValue(numeroFantasmasVivos);
            marcadorNivelJuego.SetValue(nivelJuego);
            hudJugador.UpdateIA(jugador, active, jugador.PuntosObtenidosEnJuego, fondoRadar, terreno, numeroFantasmasVivos);
            // Radar icons copy each ghost's position and current texture, using the same mapping
            // as HudControlByPlayerNumber.
            for (int i = 0; i < miniFantasmaList.Count;i++ ) 
            {
                miniFantasmaList[i].Position2D = fondoRadar.Position2D + ((200 * fantasmaList[i].Position2D) / terreno.Scale2D);
                miniFantasmaList[i].TextureName = fantasmaList[i].TextureName;
            }          
            HudControlByPlayerNumber();

            
        }
        else
        {
            fadingHud -= 4 * dBase.FSpeed/1000;
            if (fadingHud <= 0) { fadingHud = 0; }
        }

        // These steps also run while inactive, so the fade-out and the stains keep animating.
        GestionarTexturaHudPrincipal();
        SetHudFading();

        //Apagar todas las luciernagas (se pueden volver a activar para el nivel luego)
        if (accionMenuPrincipal == cAccionMenuPrincipal.iniciar 
            ||accionMenuPrincipal == cAccionMenuPrincipal.salir
            || accionMenuPrincipal == cAccionMenuPrincipal.survivor
            )
        {
            // Starting, quitting or entering survivor from the main menu switches off the night
            // layer; ResetHUD can turn it on again for the level.
            hudJugador.DesactivarCapaNocturna();   
        }

        UpdateManchasPantalla();
    }



    /// <summary>
    /// Creates the camera and its three splines; the splines and the timer must exist before
    /// NewCameraOffset and NewCameraTarget read their state.
    /// </summary>
    private void LoadCamera()
    {
        dBase.LoadingText = "Camera";
        System.Console.WriteLine("-> Loading Camera...");

     
        
            cameraPlayer = new cCamera(dBase, new Vector3(2000, -384, 0) + new Vector3(0, -90, 200), new Vector3(2000, -384, 0), true, "cameraPlayer" + 1.ToString());       
            splineCameraPosition = new cSpline(dBase);
            splineCameraOffset = new cSpline(dBase);
            temporizadorActualizacionCamara = new cTimer(dBase);

            // Called with init true, both splines get two identical points, so there is nothing to
            // interpolate, and the large UpdateUntilEnd step pushes them straight to their end.
            NewCameraOffset(new Vector3(0, -90, 400), true);
            NewCameraTarget(new Vector2(20400, -384), true);

            splineCameraPosition.UpdateUntilEnd(999999);
            splineCameraOffset.UpdateUntilEnd(999999);

            // The shake path starts and ends at zero, swinging out to +/-100 on X and -200 on Z in
            // between.
            splineCameraConvulsion = new cSpline(dBase);
            splineCameraConvulsion.AddPoint(new Vector3(0, 0, 0), false);
            splineCameraConvulsion.AddPoint(new Vector3(100, 100, -200), false);
            splineCameraConvulsion.AddPoint(new Vector3(0, 0, -200), true);
            splineCameraConvulsion.AddPoint(new Vector3(-100, 100, -200), false);
            splineCameraConvulsion.AddPoint(new Vector3(0, 0, 0), true);

            splineCameraConvulsion.UpdateUntilEnd(999999);

            
            // Builds the first pose from the actualCamera fields as they stand; UpdateCamera
            // refreshes them from the splines each frame.
            cameraPlayer.Position = new Vector3((actualCameraPosition.X + actualCameraOffset.X) + actualCameraConvulsion.X, (actualCameraPosition.Y + actualCameraOffset.Y) + actualCameraConvulsion.Y, actualCameraOffset.Z + actualCameraConvulsion.Z);
            cameraPlayer.LookAt = new Vector3(actualCameraPosition.X + actualCameraConvulsion.X, actualCameraPosition.Y + actualCameraConvulsion.Y, 0);
            
            velocidadSeguimientoCamera = 1;

        System.Console.WriteLine("-> OK");
    }
    /// <summary>
    /// Moves the offset smoothly: a new two-point spline from the current offset to the requested
    /// one is built only when the previous move has ended and the camera timer is at zero, or on
    /// init.
    /// </summary>
    private void NewCameraOffset(Vector3 offset, bool init)
    {
        if ((splineCameraOffset.EndState && temporizadorActualizacionCamara.GetZero()) || init)
        {
            // The current point is read before Clear, otherwise the start of the new move would be
            // lost.
            Vector3 temp = splineCameraOffset.GetActualPoint();
            splineCameraOffset.Clear();
            splineCameraOffset.Restart();

            if (init)
            {
                splineCameraOffset.AddPoint(offset, false);
            }
            else
            {
                splineCameraOffset.AddPoint(temp, false);
            }
            splineCameraOffset.AddPoint(offset, true);
        }
    }
    /// <summary>
    /// Same gating and two-point rebuild as NewCameraOffset, applied to the 2D look-at target.
    /// </summary>
    public void NewCameraTarget(Vector2 target, bool init)
    {
        if ((splineCameraPosition.EndState && temporizadorActualizacionCamara.GetZero()) || init)
        {
            Vector2 temp = splineCameraPosition.GetActualPoint2D();
            splineCameraPosition.Clear();
            splineCameraPosition.Restart();


            if (init)
            {
                splineCameraPosition.AddPoint2D(target, false);
            }
            else
            {
                splineCameraPosition.AddPoint2D(temp, false);
            }
            splineCameraPosition.AddPoint2D(target, true);
        }
    }
    /// <summary>
    /// numViewports is not read; the single camera always covers the full real resolution, giving
    /// for example 1280x720 an aspect ratio of about 1.78.
    /// </summary>
    private void SetCameraViewportsyPlayerNumber(int numViewports)
    {
        Vector2 VP = dBase.Basics.RealResolution;
        cameraPlayer.ViewportSize = VP;
        cameraPlayer.ViewportPosition = new Vector2(0, 0);
        cameraPlayer.ViewportActive = true;
        cameraPlayer.AspectRatio = VP.X / VP.Y;
    }
    /// <summary>
    /// Chooses the offset and target for the menu or for gameplay, advances the three splines and
    /// places the camera; the zoom is added only to the position's Z, never to LookAt.
    /// </summary>
    private void UpdateCamera()
    {
        //con el menu abierto...
        if (GetBloquearPorMenuPrincipal())
        {
            //distancia de la camara
            if (zoomForzadoPorJugador < 500)
            {
                // In the menu the zoom eases toward 500 by FSpeed per call and snaps there: 480
                // with FSpeed 30 would reach 510 and is clamped to 500.
                zoomForzadoPorJugador += dBase.FSpeed;
                if (zoomForzadoPorJugador >= 500) { zoomForzadoPorJugador = 500; }
            }

            if (zoomForzadoPorJugador > 500)
            {
                zoomForzadoPorJugador -= dBase.FSpeed;
                if (zoomForzadoPorJugador <= 500) { zoomForzadoPorJugador = 500; }
            }


            // The tilt eases back to 0 the same way.
            if (inclinacionForzadaPorJugador < 0)
            {
                inclinacionForzadaPorJugador += dBase.FSpeed;
                if (inclinacionForzadaPorJugador >= 0)
                {
                    inclinacionForzadaPorJugador = 0;
                }
            }

            if (inclinacionForzadaPorJugador > 0)
            {
                inclinacionForzadaPorJugador -= dBase.FSpeed;
                if (inclinacionForzadaPorJugador <= 0)
                {
                    inclinacionForzadaPorJugador = 0;
                }
            }
            // The Y offset carries the tilt, and the menu sits much closer (Z 100) than gameplay
            // (Z 1500).
            NewCameraOffset(new Vector3(0, -90 + inclinacionForzadaPorJugador, 100), false);

            //quiero que mire al centro del menu principal
            NewCameraTarget(fondoMenuPrincipal.Position2D +  new Vector2(60, -25),false);
            // A high follow speed makes the spline reach its new target almost at once.
            velocidadSeguimientoCamera = 10000;

            SetCameraViewportsyPlayerNumber(1);
           
        }
        //si no ese mira lo de siempre
        else
        {
            float limiteAcercar;
                       
            // Pulling the right stick down raises the zoom and moves the camera farther away;
            // pushing it up brings the camera closer.
            if (dBase.Input.GetGamepadState(true).ThumbSticks.Right.Y < 0)
            {
                zoomForzadoPorJugador += dBase.FSpeed;
            }

            if (dBase.Input.GetGamepadState(true).ThumbSticks.Right.Y > 0)
            {
                zoomForzadoPorJugador -= dBase.FSpeed;
            }
            // The close limit is -600 with an avatar active and 500 without; the far limit is
            // 2000.
            limiteAcercar = -600;
            if (!dBase.avatarActivo)
            {
                limiteAcercar = 500;
            }
            if (zoomForzadoPorJugador >= 2000) { zoomForzadoPorJugador = 2000; }
            if (zoomForzadoPorJugador <= limiteAcercar) { zoomForzadoPorJugador = limiteAcercar; }

            // The tilt is clamped to the range -400 to 0.
            if (inclinacionForzadaPorJugador >= 0) { inclinacionForzadaPorJugador = 0; }
            if (inclinacionForzadaPorJugador <= -400) { inclinacionForzadaPorJugador = -400; }

            NewCameraOffset(new Vector3(0, (inclinacionForzadaPorJugador), 1500), false);

            //Target a mirar
            NewCameraTarget(jugador.Position2D, false);
            velocidadSeguimientoCamera = 10000;

            //Especificar viewport de la camara que se acaba de actualizar
            SetCameraViewportsyPlayerNumber(1);
        }

       


        
        //Actualiza en cada frame la camara
        splineCameraPosition.UpdateUntilEnd(velocidadSeguimientoCamera);
        // Each spline is advanced toward its end every frame; the convulsion uses a fixed step of
        // 13.
        splineCameraOffset.UpdateUntilEnd(velocidadSeguimientoCamera);
        splineCameraConvulsion.UpdateUntilEnd(13);


        actualCameraPosition = splineCameraPosition.GetActualPoint();
        actualCameraOffset = splineCameraOffset.GetActualPoint();
        actualCameraConvulsion = splineCameraConvulsion.GetActualPoint();

        // Position = target + offset + shake on X and Y, and offset + shake + zoom on Z; the
        // camera looks at the shaken target on the Z = 0 plane.
        cameraPlayer.Position = new Vector3((actualCameraPosition.X + actualCameraOffset.X) + actualCameraConvulsion.X, 
                                            (actualCameraPosition.Y + actualCameraOffset.Y) + actualCameraConvulsion.Y, 
                                            actualCameraOffset.Z + actualCameraConvulsion.Z + zoomForzadoPorJugador);
        cameraPlayer.LookAt = new Vector3(actualCameraPosition.X + actualCameraConvulsion.X, 
                                          actualCameraPosition.Y + actualCameraConvulsion.Y, 
                                          0);

        //para la cámara
        if (temporizadorActualizacionCamara.GetZero())
        {
            // Pins the timer at exactly 0 once it gets there, so later GetZero checks in the
            // NewCamera methods keep passing.
            temporizadorActualizacionCamara.ActualTime = 0;
        }
        temporizadorActualizacionCamara.Update();
    }




    /// <summary>
    /// terreno must be loaded first, because the player is placed at the character portal shifted
    /// by (0, -50).
    /// </summary>
    private void LoadPlayers()
    {
        dBase.LoadingText = "Players";
        System.Console.WriteLine("-> Loading Players");

        dBase.LoadAvatars();

        escalaPlayers =            new Vector2(300, 300);        

        //Crea los objetos de los jugadores
        jugador = new cPlayer(dBase, dMainNode, manejadorOnomatopeyas, manejadorNubesToxicas, 0, "Otras/planoNormal", "ash", terreno.PosicionPortalPersonaje + new Vector2(0,-50), escalaPlayers);
        // The player is created inactive.
        jugador.ActiveChar = false;
        System.Console.WriteLine("-> OK");
    }    
    private void ResetPlayers()
    {
        jugador.Reset();
    }
    /// <summary>
    /// Only the single jugador is cleared.
    /// </summary>
    private void ResetearPuntosObtenidosEnJuegoDeTodosLosPlayer()
    {
        jugador.PuntosObtenidosEnJuego = 0;
    }
}
