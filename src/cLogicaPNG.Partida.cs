/*
 * Sets up the levels and runs the per-frame match rules for cLogicaPNG. DefinirNiveles fills the
 * level lists and makes the story list the active listaDefinicionNivelesActual. LoadItems and
 * LoadPartida then build the items, timers and sounds, and ResetItems and InicializarPartida read
 * the current level through nivelJuego, so that list must be set first. Each frame UpdatePartida
 * picks a handler from the current level's tipoNivel. That handler either plays the level,
 * checking its win and loss conditions, or, while pasarDeNivel is true, runs the banner transition
 * that ends by incrementing nivelJuego. Every Good Job and game-over sound waits on
 * temporizadorAntesDePlaySonidos, which UpdatePartida ticks.
 */
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Linq;

using SpriteSheetRuntime;


public partial class cLogicaPNG
{
    //Fantasmas Totales
    private void RealizarComprobacionDeSeguridad()
    {
        //Comprobamos que el total de fantasmas a cargar son MAX_FANTASMAS_DEFINIDOS
        int nSTotalFantasmasBarrera = 0;
        // The story and survivor lists each have their own running total, and each total is zeroed
        // again before every level is summed.
        int nSTotalFantasmasSurvivor = 0;
        // Adds the six ghost-type counts of each story level and compares that level alone against
        // MAX_FANTASMAS_DEFINIDOS. Totals do not carry over between levels because of the reset
        // just below.
        for (int i = 0; i < listaDefinicionNivelesStoryMode.Count; i++)
        {
            nSTotalFantasmasBarrera = 0;
            nSTotalFantasmasBarrera += listaDefinicionNivelesStoryMode[i].defFantasmas.numFantasmasAzules;
            nSTotalFantasmasBarrera += listaDefinicionNivelesStoryMode[i].defFantasmas.numFantasmasGordos;
            nSTotalFantasmasBarrera += listaDefinicionNivelesStoryMode[i].defFantasmas.numFantasmasKamikazes;
            nSTotalFantasmasBarrera += listaDefinicionNivelesStoryMode[i].defFantasmas.numFantasmasRojos;
            nSTotalFantasmasBarrera += listaDefinicionNivelesStoryMode[i].defFantasmas.numFantasmasToxicos;
            nSTotalFantasmasBarrera += listaDefinicionNivelesStoryMode[i].defFantasmas.numFantasmasVerdes;

            // The test is strictly greater, so a level whose six counts add up to exactly
            // MAX_FANTASMAS_DEFINIDOS passes. For example, 4 azules, 3 gordos, 2 kamikazes and 1
            // of each other kind sum to 12, which is reported only if the limit is below 12.
            if (nSTotalFantasmasBarrera > MAX_FANTASMAS_DEFINIDOS)
            {
                // Only writes the zero-based level index and its sum to the console. Loading goes
                // on and no count is clamped, so an oversized level still reaches the game.
                Console.WriteLine("Hay un nivel story con mas de " + MAX_FANTASMAS_DEFINIDOS.ToString() + " fantasmas definidos -> " + i.ToString()
                                                                                    + ", tiene -> " + nSTotalFantasmasBarrera.ToString());
            }
        }

        //Comprobamos que el total de fantasmas a cargar son MAX_FANTASMAS_DEFINIDOS
        for (int i = 0; i < listaDefinicionNivelesSurvivor.Count; i++)
        {
            // Same per-level sum for the survivor list, reset for each level so that one crowded
            // level does not push the levels after it over the limit.
            nSTotalFantasmasSurvivor = 0;
            nSTotalFantasmasSurvivor += listaDefinicionNivelesSurvivor[i].defFantasmas.numFantasmasAzules;
            nSTotalFantasmasSurvivor += listaDefinicionNivelesSurvivor[i].defFantasmas.numFantasmasGordos;
            nSTotalFantasmasSurvivor += listaDefinicionNivelesSurvivor[i].defFantasmas.numFantasmasKamikazes;
            nSTotalFantasmasSurvivor += listaDefinicionNivelesSurvivor[i].defFantasmas.numFantasmasRojos;
            nSTotalFantasmasSurvivor += listaDefinicionNivelesSurvivor[i].defFantasmas.numFantasmasToxicos;
            nSTotalFantasmasSurvivor += listaDefinicionNivelesSurvivor[i].defFantasmas.numFantasmasVerdes;

            if (nSTotalFantasmasSurvivor > MAX_FANTASMAS_DEFINIDOS)
            {
                // Same console-only report as the story check, this time with the survivor list
                // index.
                Console.WriteLine("Hay un nivel survivor con mas de  " + MAX_FANTASMAS_DEFINIDOS.ToString() + "  fantasmas definidos -> " + i.ToString()
                                                                                    + ", tiene -> " + nSTotalFantasmasSurvivor.ToString());
            }
        }
    }

    /// <summary>
    /// Builds the level definitions and selects the active list. The three loaders run before
    /// RealizarComprobacionDeSeguridad, so the ghost-count check sees whatever they put in the
    /// story and survivor lists. The active list is assigned last, once its contents are final.
    /// </summary>
    private void DefinirNiveles()
    {
        Console.WriteLine("DefinirNiveles");

        // In trial mode this only writes a console line; level definition continues the same way.
        if (Guide.IsTrialMode == true)
        {
            Console.WriteLine("Esta en trial antes de tiempo");
        }

        CargarSectoresDePrueba();
        CargarSectoresDemo();
        CargarSectoresFinales();

        RealizarComprobacionDeSeguridad();

        // Story mode is the starting set. ResetItems, InicializarPartida, UpdatePartida and every
        // Gestionar handler index listaDefinicionNivelesActual with nivelJuego, and the
        // Back-button skip tests element 0 of this list for storyMode.
        listaDefinicionNivelesActual = listaDefinicionNivelesStoryMode;
    }

    /// <summary>
    /// Creates NUM_ITEMS items from the same asset and the same constructor arguments, so they
    /// differ only after ResetItems gives them kinds from the current level.
    /// </summary>
    private void LoadItems()
    {
        dBase.LoadingText = "Items";
        Console.WriteLine("-> Loading items");

        //Con estos huevos hay un maximo de 22 items dibujados
        for (int i = 0; i < NUM_ITEMS; i++)
        {
            itemList.Add(new cItem2D(dBase,
                dMainNode,
                "Otras/planoNormal",
                cGenericMovable.POSICIONATOMARPORCULO2D,
                new Vector2(180, 180),
                true));
            // itemList[i] is the item just added only while itemList is empty when LoadItems
            // starts. Calling LoadItems a second time would set the flag on older items and leave
            // the new ones unset.
            itemList[i].CameraDependantForDrawing = true;
        }

        // Needs a valid listaDefinicionNivelesActual and nivelJuego already, because ResetItems
        // reads the current level's defItems.
        ResetItems();

        Console.WriteLine("-> OK");
    }

    /// <summary>
    /// Returns every item to its reset state, then hands out item kinds for the current level in a
    /// fixed order: campoFuerza, llamaPoder, manzanaVidaParcial, manzanaVidaTotal, mataFantasmas,
    /// reloj, vidaExtra. The defItems counts are laid out back to back from index 0, so their sum
    /// must not exceed itemList.Count, or indexing runs past the end of itemList.
    /// </summary>
    private void ResetItems()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            // Reset runs on every item, including those the level gives no kind. Items past the
            // assigned range keep only what Reset leaves them.
            itemList[i].Reset();
        }

        //Tipo Items
        int nIndice = 0;

        //Campo fuerza
        for (int i = 0; i < listaDefinicionNivelesActual[nivelJuego].defItems.campoFuerza; i++)
        {
            // nIndice is a single cursor shared by all seven loops. Example: campoFuerza 2,
            // llamaPoder 1, reloj 3 and the rest 0 give items 0 and 1 campoFuerza, item 2
            // llamaPoder and items 3 to 5 reloj.
            itemList[nIndice].SetTipoItem(cItem2D.cTipoItem.campoFuerza);
            nIndice++;
        }

        //Llama poder
        for (int i = 0; i < listaDefinicionNivelesActual[nivelJuego].defItems.llamaPoder; i++)
        {
            itemList[nIndice].SetTipoItem(cItem2D.cTipoItem.llamaPoder);
            nIndice++;
        }

        //ManzanaVidaParcial
        for (int i = 0; i < listaDefinicionNivelesActual[nivelJuego].defItems.manzanaVidaParcial; i++)
        {
            itemList[nIndice].SetTipoItem(cItem2D.cTipoItem.manzanaVidaParcial);
            nIndice++;
        }

        //ManzanaVidaEntera
        for (int i = 0; i < listaDefinicionNivelesActual[nivelJuego].defItems.manzanaVidaTotal; i++)
        {
            itemList[nIndice].SetTipoItem(cItem2D.cTipoItem.manzanaVidaTotal);
            nIndice++;
        }

        //MataFantasmas
        for (int i = 0; i < listaDefinicionNivelesActual[nivelJuego].defItems.mataFantasmas; i++)
        {
            itemList[nIndice].SetTipoItem(cItem2D.cTipoItem.mataFantasmas);
            nIndice++;
        }

        //Reloj
        for (int i = 0; i < listaDefinicionNivelesActual[nivelJuego].defItems.reloj; i++)
        {
            itemList[nIndice].SetTipoItem(cItem2D.cTipoItem.reloj);
            nIndice++;
        }

        //Vida extra
        for (int i = 0; i < listaDefinicionNivelesActual[nivelJuego].defItems.vidaExtra; i++)
        {
            // vidaExtra is handed out last, so it takes the highest indices of the assigned range.
            // After this loop nIndice equals the total number of typed items for the level.
            itemList[nIndice].SetTipoItem(cItem2D.cTipoItem.vidaExtra);
            nIndice++;
        }
    }

    /// <summary>
    /// Advances every item in itemList once per call. Each item gets the shared player, ghost list,
    /// terrain, HUD, remaining-time timer and onomatopoeia handler, so items act on the same state
    /// the level handlers use.
    /// </summary>
    private void UpdateItems()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].UpdateIA(jugador,
                fantasmaList,
                terreno,
                hudJugador,
                temporizadorPartidaRestante,
                manejadorOnomatopeyas);
        }
    }

    /// <summary>
    /// Creates the match timers and sounds and sets the first level. It ends with
    /// InicializarPartida, which reads listaDefinicionNivelesActual[nivelJuego], so it needs the
    /// level lists from DefinirNiveles. That call must stay after nivelJuego is set to 0 and after
    /// the remaining-time timer is created.
    /// </summary>
    private void LoadPartida()
    {
        dBase.LoadingText = "GameLogic";
        Console.WriteLine("-> Loading gameLogic");

        temporizadorPartidaRestante = new cTimer(dBase);
        nivelJuego = 0;
        // Both player flags start true. The handlers in this file assign each of them before
        // reading it.
        todosLosPlayerActivosSinVidas = true;
        todosLosPlayersMuertos = true;

        // Starting false puts the first level in the play phase instead of the between-level
        // transition.
        pasarDeNivel = false;

        temporizadorAntesDePasarASiguientePartida = new cTimer(dBase);
        temporizadorAntesDeResurrecion = new cTimer(dBase);
        temporizadorAntesDePlaySonidos = new cTimer(dBase);
        // Every Good Job and game-over sound waits until this timer's GetZero is true, and
        // UpdatePartida ticks it. Starting it at 1.0 holds those sounds back at the start of a
        // match.
        temporizadorAntesDePlaySonidos.ActualTime = 1.0f;

        //Load sonidos
        sonido_gameOver = new cSound(dBase, "sonido_GameOver");
        sonido_GoodJob = new cSound(dBase, "sonido_GoodJob");

        InicializarPartida();

        Console.WriteLine("-> OK");
    }

    /// <summary>
    /// nivelJuego must be a valid index into listaDefinicionNivelesActual. With an empty list,
    /// index 0 is out of range.
    /// </summary>
    private void InicializarPartida()
    {
        temporizadorPartidaRestante.ActualTime = listaDefinicionNivelesActual[nivelJuego].defNivel.tiempo;
    }

    /// <summary>
    /// Switches to gameOver only from jugando or pausado. Once the state is gameOver, later calls
    /// do nothing, so a handler calling this on several frames changes the state and plays the
    /// sound only once.
    /// </summary>
    private void ActivarTransicionAMuerte()
    {
        if ((this.accionMenuPrincipal == cAccionMenuPrincipal.jugando) ||
            (this.accionMenuPrincipal == cAccionMenuPrincipal.pausado))
        {
            Console.WriteLine("ActivarTransicionAMuerte  " + dBase.FSpeed.ToString());
            // The game-over sound plays only once the sound gate reports zero. The state change
            // below happens either way.
            if (temporizadorAntesDePlaySonidos.GetZero() == true)
            {
                // Stop comes before Play so that an instance already playing is halted before the
                // next Play.
                sonido_gameOver.Stop();
                sonido_gameOver.Play();
            }
            this.accionMenuPrincipal = cAccionMenuPrincipal.gameOver;
        }
    }

    //Aqui tenemos la logica del juego

    //Story mode o notmal
    private void GestionarNivelNormal()
    {
        // This method has two phases. While pasarDeNivel is true it runs the transition toward the
        // next level. Otherwise it checks the win condition (no live ghosts), the story
        // Back-button skip and the loss condition.
        if (pasarDeNivel == true)
        {
            // These are rewritten on every transition frame, so neither the player's
            // TemporizadorInvencible nor the resurrection timer can run down while the transition
            // lasts.
            jugador.TemporizadorInvencible.ActualTime = 2.0f;
            temporizadorAntesDeResurrecion.ActualTime = 15.0f;
            //Conseguir niveles
            if (temporizadorAntesDePasarASiguientePartida.ActualTime > 1.0f)
            {
                fondoGoodJob.IncrementarFading(2.0f);
            }
            else
            {
                fondoGoodJob.DecrementarFading(2.0f);
            }
            
            // When the transition timer reports zero, the next index becomes current. Past the
            // last level nothing is loaded here; on the next frame UpdatePartida finds nivelJuego
            // equal to Count and takes the end-of-story path. Example with 8 levels: finishing
            // index 7 gives 8, and 8 < 8 fails.
            if (temporizadorAntesDePasarASiguientePartida.GetZero() == true)
            {
                pasarDeNivel = false;
                nivelJuego++;

                if (nivelJuego < listaDefinicionNivelesActual.Count)
                {
                    // The next level's own time replaces whatever was left. Life goes back to 100
                    // before ActivarTransicionEntreNiveles is called.
                    temporizadorPartidaRestante.ActualTime = listaDefinicionNivelesActual[nivelJuego].defNivel.tiempo;                     

                    marcadorTiempoRestantePartida.SetValue(0);
                    jugador.PorcentajeVida = 100.0f;

                    ActivarTransicionEntreNiveles();
                }
            }

            //Avanzar
            temporizadorAntesDePasarASiguientePartida.Update();
        }
        else
        {
            // A Normal level is won when numeroFantasmasVivos reaches 0. The transition timer is
            // armed to 4.0, and the Good Job sound plays only if the sound gate allows.
            if (numeroFantasmasVivos == 0)
            {
                temporizadorAntesDePasarASiguientePartida.ActualTime = 4.0f;
                if (temporizadorAntesDePlaySonidos.GetZero() == true)
                {
                    sonido_GoodJob.Stop();
                    sonido_GoodJob.Play();
                }

                // No transition starts while the game is in gameOver or finalHistoria, so a win
                // detected then leaves pasarDeNivel false.
                if ((accionMenuPrincipal != cAccionMenuPrincipal.gameOver) &&
                    (accionMenuPrincipal != cAccionMenuPrincipal.finalHistoria))
                {
                    pasarDeNivel = true;
                }
            }
            else
            {
                // The Back-button skip works only while nivelJuego is below 7. Whether the list is
                // story mode is judged by its element 0 alone.
                if (nivelJuego < 7)
                {
                    if ((dBase.Input.GetGamepadState(true).Buttons.Back == Microsoft.Xna.Framework.Input.ButtonState.Pressed) &&
                    (listaDefinicionNivelesActual[0].Tipo == cDefinicionNivel.cModoJuego.storyMode))
                    {
                        // Setting 7 before the transition means the increment at the end of the
                        // transition makes 8 current. For example, Back pressed on level 2 goes
                        // straight to level 8 if the list has more than 8 entries; otherwise
                        // UpdatePartida's end path runs.
                        nivelJuego = 7;

                        temporizadorAntesDePasarASiguientePartida.ActualTime = 4.0f;
                        if (temporizadorAntesDePlaySonidos.GetZero() == true)
                        {
                            sonido_GoodJob.Stop();
                            sonido_GoodJob.Play();
                        }

                        if ((accionMenuPrincipal != cAccionMenuPrincipal.gameOver) &&
                            (accionMenuPrincipal != cAccionMenuPrincipal.finalHistoria))
                        {
                            pasarDeNivel = true;
                        }

                        // The early return skips the loss check for this frame. The remaining-time
                        // timer is ticked here so that it still gets its one tick per frame.
                        temporizadorPartidaRestante.Update();
                        return;
                    }
                }
                todosLosPlayersMuertos = true;
                if (jugador.Muerto() == false)
                {
                    todosLosPlayersMuertos = false;
                }

                // A Normal level is lost when its time runs out or the player dies.
                if ((temporizadorPartidaRestante.GetZero() == true) || (todosLosPlayersMuertos == true))
                {
                    todosLosPlayerActivosSinVidas = true;

                    // A life is taken only while jugando, and only at index 7 or later, or in a
                    // list whose first level is not storyMode. Example: story level 3 lost with 2
                    // lives keeps 2; story level 8 lost with 1 life drops to 0 and leads to game
                    // over.
                    if (((nivelJuego >= 7) || (listaDefinicionNivelesActual[0].Tipo != cDefinicionNivel.cModoJuego.storyMode)) && accionMenuPrincipal == cAccionMenuPrincipal.jugando)
                    {

                        jugador.NumeroVidasPlayers--;
                    }
                    if (jugador.NumeroVidasPlayers > 0)
                    {
                        todosLosPlayerActivosSinVidas = false;
                    }

                    // With lives left, ActivarTransicionEntreNiveles is called and nivelJuego
                    // stays the same. With none left, ActivarTransicionAMuerte switches the game
                    // to gameOver.
                    if (todosLosPlayerActivosSinVidas == false)
                    {
                        marcadorTiempoRestantePartida.SetValue(0);

                        ActivarTransicionEntreNiveles();
                    }
                    else
                    {
                        ActivarTransicionAMuerte();
                    }
                }
            }
        }
        // Ticks the level time once per frame in both phases.
        temporizadorPartidaRestante.Update();
    }

    private void GestionarNivelSurvivor()
    {
        // The transition phase is the same as in GestionarNivelNormal, line for line.
        if (pasarDeNivel == true)
        {
            jugador.TemporizadorInvencible.ActualTime = 2.0f;
            temporizadorAntesDeResurrecion.ActualTime = 15.0f;

            //Conseguir niveles
            if (temporizadorAntesDePasarASiguientePartida.ActualTime > 1.0f)
            {
                fondoGoodJob.IncrementarFading(2.0f);
            }
            else
            {
                fondoGoodJob.DecrementarFading(2.0f);
            }

            if (temporizadorAntesDePasarASiguientePartida.GetZero() == true)
            {
                pasarDeNivel = false;
                nivelJuego++;

                if (nivelJuego < listaDefinicionNivelesActual.Count)
                {
                    temporizadorPartidaRestante.ActualTime = listaDefinicionNivelesActual[nivelJuego].defNivel.tiempo;
                    
                    marcadorTiempoRestantePartida.SetValue(0);
                    jugador.PorcentajeVida = 100.0f;

                    ActivarTransicionEntreNiveles();
                }
            }

            //Avanzar
            temporizadorAntesDePasarASiguientePartida.Update();
        }
        else
        {
            // Survivor levels are won when the level time runs out, not by clearing ghosts. The
            // resurrection timer is refilled to 15.0 on the same frame.
            if (temporizadorPartidaRestante.GetZero() == true)
            {
                temporizadorAntesDePasarASiguientePartida.ActualTime = 4.0f;
                if (temporizadorAntesDePlaySonidos.GetZero() == true)
                {
                    sonido_GoodJob.Stop();
                    sonido_GoodJob.Play();
                }

                if ((accionMenuPrincipal != cAccionMenuPrincipal.gameOver) &&
                    (accionMenuPrincipal != cAccionMenuPrincipal.finalHistoria))
                {
                    pasarDeNivel = true;
                }
      
                temporizadorAntesDeResurrecion.ActualTime = 15.0f;
            }
            else
            {
                // Same Back-button skip as the Normal handler: it jumps to 7, starts the
                // transition and returns early after ticking the level time.
                if (nivelJuego < 7)
                {
                    if ((dBase.Input.GetGamepadState(true).Buttons.Back == Microsoft.Xna.Framework.Input.ButtonState.Pressed) &&
                    (listaDefinicionNivelesActual[0].Tipo == cDefinicionNivel.cModoJuego.storyMode))
                    {
                        nivelJuego = 7;

                        temporizadorAntesDePasarASiguientePartida.ActualTime = 4.0f;
                        if (temporizadorAntesDePlaySonidos.GetZero() == true)
                        {
                            sonido_GoodJob.Stop();
                            sonido_GoodJob.Play();
                        }

                        if ((accionMenuPrincipal != cAccionMenuPrincipal.gameOver) &&
                            (accionMenuPrincipal != cAccionMenuPrincipal.finalHistoria))
                        {
                            pasarDeNivel = true;
                        }

                        temporizadorPartidaRestante.Update();
                        return;
                    }
                }
                // While jugando, ghosts are revived each time the resurrection timer reaches zero.
                // The timer is refilled to 15.0 before the call, so the next revival comes a full
                // period later. Outside play and pause, UpdatePartida holds the timer at 15.0.
                if ((temporizadorAntesDeResurrecion.GetZero() == true) &&
                    (this.accionMenuPrincipal == cAccionMenuPrincipal.jugando))
                {
                    temporizadorAntesDeResurrecion.ActualTime = 15.0f;
                    ResucitarTodosLosFantasmasPorSurvivor();
                }
                // Ticked every play-phase frame, including frames in other states. The jugando
                // check above only blocks the revival itself.
                temporizadorAntesDeResurrecion.Update();

                todosLosPlayersMuertos = true;
                if (jugador.Muerto() == false)
                {
                    todosLosPlayersMuertos = false;
                }
                // Only death costs a life here; running out of time is the win condition above.
                if (todosLosPlayersMuertos == true)
                {
                    todosLosPlayerActivosSinVidas = true;

                    if (((nivelJuego >= 7) || (listaDefinicionNivelesActual[0].Tipo != cDefinicionNivel.cModoJuego.storyMode)) && accionMenuPrincipal == cAccionMenuPrincipal.jugando)
                    {
                        jugador.NumeroVidasPlayers -= 1;
                    }
                    if (jugador.NumeroVidasPlayers > 0)
                    {
                        todosLosPlayerActivosSinVidas = false;
                    }

                    if (todosLosPlayerActivosSinVidas == false)
                    {
                        marcadorTiempoRestantePartida.SetValue(0);

                        ActivarTransicionEntreNiveles();
                    }
                    else
                    {
                        ActivarTransicionAMuerte();
                    }
                }
            }
        }
        // Ticks the level time once per frame, as the Normal handler does.
        temporizadorPartidaRestante.Update();
    }

    /// <summary>
    /// The body matches GestionarNivelSurvivor step for step: the level is won when time runs out,
    /// ghosts are revived on a 15.0 period, and only death leads to a loss. A rule changed in one
    /// of these copies has to be changed in each of them.
    /// </summary>
    private void GestionarNivelCarrera()
    {
        if (pasarDeNivel == true)
        {
            jugador.TemporizadorInvencible.ActualTime = 2.0f;
            temporizadorAntesDeResurrecion.ActualTime = 15.0f;

            //Conseguir niveles
            if (temporizadorAntesDePasarASiguientePartida.ActualTime > 1.0f)
            {
                fondoGoodJob.IncrementarFading(2.0f);
            }
            else
            {
                fondoGoodJob.DecrementarFading(2.0f);
            }

            if (temporizadorAntesDePasarASiguientePartida.GetZero() == true)
            {
                pasarDeNivel = false;
                nivelJuego++;

                if (nivelJuego < listaDefinicionNivelesActual.Count)
                {
                    temporizadorPartidaRestante.ActualTime = listaDefinicionNivelesActual[nivelJuego].defNivel.tiempo;

                    marcadorTiempoRestantePartida.SetValue(0);
                    jugador.PorcentajeVida = 100.0f;

                    ActivarTransicionEntreNiveles();
                }
            }

            //Avanzar
            temporizadorAntesDePasarASiguientePartida.Update();
        }
        else
        {
            // Same time-out win as Survivor: arm 4.0, play Good Job through the sound gate, refill
            // the resurrection timer.
            if (temporizadorPartidaRestante.GetZero() == true)
            {
                temporizadorAntesDePasarASiguientePartida.ActualTime = 4.0f;
                if (temporizadorAntesDePlaySonidos.GetZero() == true)
                {
                    sonido_GoodJob.Stop();
                    sonido_GoodJob.Play();
                }

                if ((accionMenuPrincipal != cAccionMenuPrincipal.gameOver) &&
                    (accionMenuPrincipal != cAccionMenuPrincipal.finalHistoria))
                {
                    pasarDeNivel = true;
                }

                temporizadorAntesDeResurrecion.ActualTime = 15.0f;
            }
            else
            {
                if (nivelJuego < 7)
                {
                    if ((dBase.Input.GetGamepadState(true).Buttons.Back == Microsoft.Xna.Framework.Input.ButtonState.Pressed) &&
                    (listaDefinicionNivelesActual[0].Tipo == cDefinicionNivel.cModoJuego.storyMode))
                    {
                        nivelJuego = 7;

                        temporizadorAntesDePasarASiguientePartida.ActualTime = 4.0f;
                        if (temporizadorAntesDePlaySonidos.GetZero() == true)
                        {
                            sonido_GoodJob.Stop();
                            sonido_GoodJob.Play();
                        }

                        if ((accionMenuPrincipal != cAccionMenuPrincipal.gameOver) &&
                            (accionMenuPrincipal != cAccionMenuPrincipal.finalHistoria))
                        {
                            pasarDeNivel = true;
                        }

                        temporizadorPartidaRestante.Update();
                        return;
                    }
                }
                // Same periodic revival, refilled before ResucitarTodosLosFantasmasPorSurvivor is
                // called.
                if ((temporizadorAntesDeResurrecion.GetZero() == true) &&
                    (this.accionMenuPrincipal == cAccionMenuPrincipal.jugando))
                {
                    temporizadorAntesDeResurrecion.ActualTime = 15.0f;
                    ResucitarTodosLosFantasmasPorSurvivor();
                }
                temporizadorAntesDeResurrecion.Update();


                todosLosPlayersMuertos = true;
                if (jugador.Muerto() == false)
                {
                    todosLosPlayersMuertos = false;
                }
                // Only the player's death leads to a lost life or to game over.
                if (todosLosPlayersMuertos == true)
                {
                    todosLosPlayerActivosSinVidas = true;

                    if (((nivelJuego >= 7) || (listaDefinicionNivelesActual[0].Tipo != cDefinicionNivel.cModoJuego.storyMode)) && accionMenuPrincipal == cAccionMenuPrincipal.jugando)
                    {
                        jugador.NumeroVidasPlayers -= 1;
                    }
                    if (jugador.NumeroVidasPlayers > 0)
                    {
                        todosLosPlayerActivosSinVidas = false;
                    }

                    if (todosLosPlayerActivosSinVidas == false)
                    {
                        marcadorTiempoRestantePartida.SetValue(0);

                        ActivarTransicionEntreNiveles();
                    }
                    else
                    {
                        ActivarTransicionAMuerte();
                    }
                }
            }
        }
        // The level time keeps running during the transition phase too.
        temporizadorPartidaRestante.Update();
    }

    /// <summary>
    /// Follows the same flow as GestionarNivelSurvivor: the level is won when its time runs out,
    /// ghosts revive every 15.0, and only death costs a life.
    /// </summary>
    private void GestionarNivelDefenderZona()
    {
        if (pasarDeNivel == true)
        {
            jugador.TemporizadorInvencible.ActualTime = 2.0f;
            temporizadorAntesDeResurrecion.ActualTime = 15.0f;

            //Conseguir niveles
            if (temporizadorAntesDePasarASiguientePartida.ActualTime > 1.0f)
            {
                fondoGoodJob.IncrementarFading(2.0f);
            }
            else
            {
                fondoGoodJob.DecrementarFading(2.0f);
            }
        

            if (temporizadorAntesDePasarASiguientePartida.GetZero() == true)
            {
                pasarDeNivel = false;
                nivelJuego++;

                if (nivelJuego < listaDefinicionNivelesActual.Count)
                {
                    temporizadorPartidaRestante.ActualTime = listaDefinicionNivelesActual[nivelJuego].defNivel.tiempo;

                    marcadorTiempoRestantePartida.SetValue(0);
                    jugador.PorcentajeVida = 100.0f;

                    ActivarTransicionEntreNiveles();
                }
            }

            //Avanzar
            temporizadorAntesDePasarASiguientePartida.Update();
        }
        else
        {
            // Outlasting the level time is the win here, the same test as in Survivor.
            if (temporizadorPartidaRestante.GetZero() == true)
            {
                temporizadorAntesDePasarASiguientePartida.ActualTime = 4.0f;
                if (temporizadorAntesDePlaySonidos.GetZero() == true)
                {
                    sonido_GoodJob.Stop();
                    sonido_GoodJob.Play();
                }

                if ((accionMenuPrincipal != cAccionMenuPrincipal.gameOver) &&
                    (accionMenuPrincipal != cAccionMenuPrincipal.finalHistoria))
                {
                    pasarDeNivel = true;
                }

                temporizadorAntesDeResurrecion.ActualTime = 15.0f;
            }
            else
            {
                if (nivelJuego < 7)
                {
                    if ((dBase.Input.GetGamepadState(true).Buttons.Back == Microsoft.Xna.Framework.Input.ButtonState.Pressed) &&
                    (listaDefinicionNivelesActual[0].Tipo == cDefinicionNivel.cModoJuego.storyMode))
                    {
                        // Same skip target as the other handlers, so the transition then lands on
                        // index 8.
                        nivelJuego = 7;
                        temporizadorAntesDePasarASiguientePartida.ActualTime = 4.0f;
                        if (temporizadorAntesDePlaySonidos.GetZero() == true)
                        {
                            sonido_GoodJob.Stop();
                            sonido_GoodJob.Play();
                        }

                        if ((accionMenuPrincipal != cAccionMenuPrincipal.gameOver) &&
                            (accionMenuPrincipal != cAccionMenuPrincipal.finalHistoria))
                        {
                            pasarDeNivel = true;
                        }

                        temporizadorPartidaRestante.Update();
                        return;
                    }
                }

                // Revival runs only while jugando, and its timer is refilled first.
                if ((temporizadorAntesDeResurrecion.GetZero() == true) &&
                    (this.accionMenuPrincipal == cAccionMenuPrincipal.jugando))
                {
                    temporizadorAntesDeResurrecion.ActualTime = 15.0f;
                    ResucitarTodosLosFantasmasPorSurvivor();
                }
                temporizadorAntesDeResurrecion.Update();

                todosLosPlayersMuertos = true;
                if (jugador.Muerto() == false)
                {
                    todosLosPlayersMuertos = false;
                }
                // In story mode a death before index 7 does not lower the lives, so the same level
                // is entered again through ActivarTransicionEntreNiveles while lives remain.
                if (todosLosPlayersMuertos == true)
                {
                    todosLosPlayerActivosSinVidas = true;


                    if (((nivelJuego >= 7) || (listaDefinicionNivelesActual[0].Tipo != cDefinicionNivel.cModoJuego.storyMode)) && accionMenuPrincipal == cAccionMenuPrincipal.jugando)
                    {
                        jugador.NumeroVidasPlayers -= 1;
                    }
                    if (jugador.NumeroVidasPlayers > 0)
                    {
                        todosLosPlayerActivosSinVidas = false;
                    }

                    if (todosLosPlayerActivosSinVidas == false)
                    {
                        marcadorTiempoRestantePartida.SetValue(0);

                        ActivarTransicionEntreNiveles();
                    }
                    else
                    {
                        ActivarTransicionAMuerte();
                    }
                }
            }
        }
        temporizadorPartidaRestante.Update();
    }

    /// <summary>
    /// Has the same shape as the survivor-style handlers, but the win test is on the boss: the
    /// level is cleared when JefeFinal.QuedanFantasmasInterioresVivos is false. The level time is
    /// only ticked here, so running out of time does not end a boss level.
    /// </summary>
    private void GestionarNivelEliminarBoss()
    {
        if (pasarDeNivel == true)
        {
            jugador.TemporizadorInvencible.ActualTime = 2.0f;
            temporizadorAntesDeResurrecion.ActualTime = 15.0f;

            //Conseguir niveles
            if (temporizadorAntesDePasarASiguientePartida.ActualTime > 1.0f)
            {
                fondoGoodJob.IncrementarFading(2.0f);
            }
            else
            {
                fondoGoodJob.DecrementarFading(2.0f);
            }

            if (temporizadorAntesDePasarASiguientePartida.GetZero() == true)
            {
                pasarDeNivel = false;
                nivelJuego++;

                if (nivelJuego < listaDefinicionNivelesActual.Count)
                {
                    temporizadorPartidaRestante.ActualTime = listaDefinicionNivelesActual[nivelJuego].defNivel.tiempo;

                    marcadorTiempoRestantePartida.SetValue(0);
                    jugador.PorcentajeVida = 100.0f;

                    ActivarTransicionEntreNiveles();
                }
            }

            //Avanzar
            temporizadorAntesDePasarASiguientePartida.Update();
        }
        else
        {
            // The level is won once no inner ghost of JefeFinal is left alive.
            if (JefeFinal.QuedanFantasmasInterioresVivos == false)
            {
                temporizadorAntesDePasarASiguientePartida.ActualTime = 4.0f;
                if (temporizadorAntesDePlaySonidos.GetZero() == true)
                {
                    sonido_GoodJob.Stop();
                    sonido_GoodJob.Play();
                }

                if ((accionMenuPrincipal != cAccionMenuPrincipal.gameOver) &&
                    (accionMenuPrincipal != cAccionMenuPrincipal.finalHistoria))
                {
                    // The saucer destruction starts on the same frame as pasarDeNivel and under
                    // the same guard, so it does not fire in gameOver or finalHistoria. The
                    // transition phase takes over on the next frame, so this branch runs once per
                    // win.
                    JefeFinal.ActivarExplosionDestruccionPlatillo();
                    pasarDeNivel = true;
                }
               

                temporizadorAntesDeResurrecion.ActualTime = 15.0f;
            }
            else
            {
                if (nivelJuego < 7)
                {
                    if ((dBase.Input.GetGamepadState(true).Buttons.Back == Microsoft.Xna.Framework.Input.ButtonState.Pressed) &&
                    (listaDefinicionNivelesActual[0].Tipo == cDefinicionNivel.cModoJuego.storyMode))
                    {
                        nivelJuego = 7;

                        temporizadorAntesDePasarASiguientePartida.ActualTime = 4.0f;
                        if (temporizadorAntesDePlaySonidos.GetZero() == true)
                        {
                            sonido_GoodJob.Stop();
                            sonido_GoodJob.Play();
                        }

                        if ((accionMenuPrincipal != cAccionMenuPrincipal.gameOver) &&
                            (accionMenuPrincipal != cAccionMenuPrincipal.finalHistoria))
                        {
                            pasarDeNivel = true;
                        }

                        temporizadorPartidaRestante.Update();
                        return;
                    }
                }
                // Ghost revival continues during the boss fight on the same 15.0 period.
                if ((temporizadorAntesDeResurrecion.GetZero() == true) &&
                    (this.accionMenuPrincipal == cAccionMenuPrincipal.jugando))
                {
                    temporizadorAntesDeResurrecion.ActualTime = 15.0f;
                    ResucitarTodosLosFantasmasPorSurvivor();
                }
                temporizadorAntesDeResurrecion.Update();

                todosLosPlayersMuertos = true;
                if (jugador.Muerto() == false)
                {
                    todosLosPlayersMuertos = false;
                }
                // Loss handling is the same as in the other handlers: a life is taken only where
                // the index-7 and story-mode rule allows it.
                if (todosLosPlayersMuertos == true)
                {
                    todosLosPlayerActivosSinVidas = true;

                    if (((nivelJuego >= 7) || (listaDefinicionNivelesActual[0].Tipo != cDefinicionNivel.cModoJuego.storyMode)) && accionMenuPrincipal == cAccionMenuPrincipal.jugando)
                    {
                        jugador.NumeroVidasPlayers -= 1;
                    }
                    if (jugador.NumeroVidasPlayers > 0)
                    {
                        todosLosPlayerActivosSinVidas = false;
                    }

                    if (todosLosPlayerActivosSinVidas == false)
                    {
                        marcadorTiempoRestantePartida.SetValue(0);

                        ActivarTransicionEntreNiveles();
                    }
                    else
                    {
                        ActivarTransicionAMuerte();
                    }
                }
            }
        }
        temporizadorPartidaRestante.Update();
    }

    /// <summary>
    /// Follows the same flow as GestionarNivelSurvivor: the level is won when its time runs out,
    /// ghosts revive every 15.0, and only death costs a life.
    /// </summary>
    private void GestionarNivelMeteoritos()
    {
        if (pasarDeNivel == true)
        {
            jugador.TemporizadorInvencible.ActualTime = 2.0f;
            temporizadorAntesDeResurrecion.ActualTime = 15.0f;

            //Conseguir niveles
            if (temporizadorAntesDePasarASiguientePartida.ActualTime > 1.0f)
            {
                fondoGoodJob.IncrementarFading(2.0f);
            }
            else
            {
                fondoGoodJob.DecrementarFading(2.0f);
            }

            if (temporizadorAntesDePasarASiguientePartida.GetZero() == true)
            {
                pasarDeNivel = false;
                nivelJuego++;

                if (nivelJuego < listaDefinicionNivelesActual.Count)
                {
                    temporizadorPartidaRestante.ActualTime = listaDefinicionNivelesActual[nivelJuego].defNivel.tiempo;

                    marcadorTiempoRestantePartida.SetValue(0);
                    jugador.PorcentajeVida = 100.0f;

                    ActivarTransicionEntreNiveles();
                }
            }

            //Avanzar
            temporizadorAntesDePasarASiguientePartida.Update();
        }
        else
        {
            // The win is reached by lasting until the level time is zero.
            if (temporizadorPartidaRestante.GetZero() == true)
            {
                temporizadorAntesDePasarASiguientePartida.ActualTime = 4.0f;
                if (temporizadorAntesDePlaySonidos.GetZero() == true)
                {
                    sonido_GoodJob.Stop();
                    sonido_GoodJob.Play();
                }

                if ((accionMenuPrincipal != cAccionMenuPrincipal.gameOver) &&
                    (accionMenuPrincipal != cAccionMenuPrincipal.finalHistoria))
                {
                    pasarDeNivel = true;
                }

                temporizadorAntesDeResurrecion.ActualTime = 15.0f;
            }
            else
            {
                if (nivelJuego < 7)
                {
                    if ((dBase.Input.GetGamepadState(true).Buttons.Back == Microsoft.Xna.Framework.Input.ButtonState.Pressed) &&
                    (listaDefinicionNivelesActual[0].Tipo == cDefinicionNivel.cModoJuego.storyMode))
                    {
                        // Jumps to 7 so that the transition's increment makes index 8 current.
                        nivelJuego = 7;
                        temporizadorAntesDePasarASiguientePartida.ActualTime = 4.0f;
                        if (temporizadorAntesDePlaySonidos.GetZero() == true)
                        {
                            sonido_GoodJob.Stop();
                            sonido_GoodJob.Play();
                        }

                        if ((accionMenuPrincipal != cAccionMenuPrincipal.gameOver) &&
                            (accionMenuPrincipal != cAccionMenuPrincipal.finalHistoria))
                        {
                            pasarDeNivel = true;
                        }

                        temporizadorPartidaRestante.Update();
                        return;
                    }
                }

                // Same revival rule: only while jugando, timer refilled before the call.
                if ((temporizadorAntesDeResurrecion.GetZero() == true) &&
                    (this.accionMenuPrincipal == cAccionMenuPrincipal.jugando))
                {
                    temporizadorAntesDeResurrecion.ActualTime = 15.0f;
                    ResucitarTodosLosFantasmasPorSurvivor();
                }
                temporizadorAntesDeResurrecion.Update();


                todosLosPlayersMuertos = true;
                if (jugador.Muerto() == false)
                {
                    todosLosPlayersMuertos = false;
                }
                // Running out of lives here sends the game to gameOver through
                // ActivarTransicionAMuerte.
                if (todosLosPlayersMuertos == true)
                {
                    todosLosPlayerActivosSinVidas = true;

                    if (((nivelJuego >= 7) || (listaDefinicionNivelesActual[0].Tipo != cDefinicionNivel.cModoJuego.storyMode)) && accionMenuPrincipal == cAccionMenuPrincipal.jugando)
                    {
                        jugador.NumeroVidasPlayers -= 1;
                    }
                    if (jugador.NumeroVidasPlayers > 0)
                    {
                        todosLosPlayerActivosSinVidas = false;
                    }

                    if (todosLosPlayerActivosSinVidas == false)
                    {
                        marcadorTiempoRestantePartida.SetValue(0);

                        ActivarTransicionEntreNiveles();
                    }
                    else
                    {
                        ActivarTransicionAMuerte();
                    }
                }
            }
        }
        // Ticks the level time once per frame.
        temporizadorPartidaRestante.Update();
    }

    /// <summary>
    /// This is the per-frame entry point for the match rules. It runs the handler for the current
    /// level, or the end-of-story path when nivelJuego is past the list. It then applies the rules
    /// for the resurrection timer and for trial mode, and ticks the sound gate last.
    /// </summary>
    private void UpdatePartida()
    {
        if (nivelJuego < listaDefinicionNivelesActual.Count)
        {
            // A tipoNivel with no case here runs no handler, so for that level no win or loss is
            // checked and the level time is not ticked.
            switch (listaDefinicionNivelesActual[nivelJuego].defNivel.tipoNivel)
            {
                case cDefinicionNivel.cTipoNivel.Normal:
                    GestionarNivelNormal();
                    break;
                case cDefinicionNivel.cTipoNivel.Survivor:
                    GestionarNivelSurvivor();
                    break;

                case cDefinicionNivel.cTipoNivel.Carrera:
                    GestionarNivelCarrera();
                    break;
                case cDefinicionNivel.cTipoNivel.DefenderZona:
                    GestionarNivelDefenderZona();
                    break;
                case cDefinicionNivel.cTipoNivel.EliminarJefeFinal:
                    GestionarNivelEliminarBoss();
                    break;
                case cDefinicionNivel.cTipoNivel.Meteoritos:
                    GestionarNivelMeteoritos();
                    break;

            }
        }
        else
        {
               
            // Past the last level, the story ending starts unless the game is already in one of
            // these menu or end states.
            if ((accionMenuPrincipal != cAccionMenuPrincipal.iniciar) &&
                (accionMenuPrincipal != cAccionMenuPrincipal.survivor) &&
                (accionMenuPrincipal != cAccionMenuPrincipal.salir) &&
                (accionMenuPrincipal != cAccionMenuPrincipal.gameOver) &&
                (accionMenuPrincipal != cAccionMenuPrincipal.finalHistoria) &&
                (accionMenuPrincipal != cAccionMenuPrincipal.haciaIniciar))
            {
                // The ending waits on the sound gate. The switch to finalHistoria and
                // ResetearDatosParaVolverAPartida both sit inside it, so until GetZero is true
                // this path does nothing.
                if (temporizadorAntesDePlaySonidos.GetZero() == true)
                {
                    sonido_gameOver.Stop();
                    sonido_gameOver.Play();
                    accionMenuPrincipal = cAccionMenuPrincipal.finalHistoria;
                    ResetearDatosParaVolverAPartida();
                }
            }
        }

        // Outside play and pause the resurrection timer is held at 15.0, so revival starts with a
        // full period when play resumes.
        if ((this.accionMenuPrincipal != cAccionMenuPrincipal.jugando) &&
            (this.accionMenuPrincipal != cAccionMenuPrincipal.pausado))
        {
            temporizadorAntesDeResurrecion.ActualTime = 15.0f;
        }

        //Durante el trial volvemos al menu
        if (Guide.IsTrialMode == true)
        {
            if ((this.accionMenuPrincipal == cAccionMenuPrincipal.jugando) ||
                (this.accionMenuPrincipal == cAccionMenuPrincipal.pausado))
            {
                // In trial mode, play or pause past level index 10 sends the game back to iniciar.
                if (nivelJuego > 10)
                {
                    this.accionMenuPrincipal = cAccionMenuPrincipal.iniciar;
                }
            }
        }
        // The sound gate is ticked here once per UpdatePartida call, after the handler for this
        // frame has checked it.
        temporizadorAntesDePlaySonidos.Update();
    }

    /// <summary>
    /// Loads the player's down, up and right sprite sheets in turn. Each one is registered under
    /// its own key through LoadTextureInDictionary with the same limits, 0 to 161, and its texture
    /// is disposed right after.
    /// </summary>
    private void CargarPlayerTextures1()
    {
        SpriteSheet sheetDown = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/ash_haciaAbajo");
        LoadTextureInDictionary(sheetDown, "ash_haciaAbajo", new animLimits2D(0, 161), 0, 1);
        // Dispose follows LoadTextureInDictionary, so whatever that method keeps must not rely on
        // sheetDown.Texture after this line. Moving Dispose earlier would hand it a disposed
        // texture.
        sheetDown.Texture.Dispose();

        SpriteSheet sheetUp = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/ash_haciaArriba");
        LoadTextureInDictionary(sheetUp, "ash_haciaArriba", new animLimits2D(0, 161), 0, 1);
        sheetUp.Texture.Dispose();

        SpriteSheet sheetRight = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/ash_haciaDerecha");
        LoadTextureInDictionary(sheetRight, "ash_haciaDerecha", new animLimits2D(0, 161), 0, 1);
        // The third sheet follows the same load, register and dispose order as the first two.
        sheetRight.Texture.Dispose();
    }
}
