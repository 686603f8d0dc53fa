/*
 * Runs the state machine held in accionMenuPrincipal, which moves the game between play, pause,
 * help, highscores, game over, story end and a three-entry main menu. It also loads and picks the
 * background music and creates the trial-related objects. UpdateMenuPrincipal first fades the
 * status overlays in or out, then runs one case of the switch. Most transitions wait for a fading
 * overlay to reach full (1) or empty (0) before they accept a button or change state. After the
 * switch it re-arms temporizadorEntreSeleccionesMenu, which gates menu navigation, and syncs the
 * highscore text with its panel. UpdateSonidos reads the same accionMenuPrincipal and nivelJuego
 * to choose the looping track, so LoadSonidos must have filled listaSonidosEscenario first.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;


    //-------------------------------------------
    public partial class cLogicaPNG
    {
        //----------------------------------------
        private void UpdateMenuPrincipal()
        {
            // Runs before the switch on every call, whatever the current state.
            ActualizarAvatarMenu();
        
            // The missing-controller overlay fades out at rate 1 while ThereIsControl reports true
            // and fades back in at the same rate when it reports false.
            if (dBase.Input.ThereIsControl())
            {
                fondoNoHayControlador.DecrementarFading(1f);
            }
            else
            {
                fondoNoHayControlador.IncrementarFading(1f);
            }

            // The return-to-game overlay follows HayDatosParaVolverAPartida at rate 1, so it
            // tracks that check in every state, including play and the menus.
            if (HayDatosParaVolverAPartida())
            {
                fondoBackToGame.IncrementarFading(1.0f);
            }
            else
            {
                fondoBackToGame.DecrementarFading(1.0f);
            }

            // temporizadorLockedInDemo is set to 1 only when Start or A is pressed on iniciar in
            // trial mode. While the timer is not at zero, fondoLockedInDemo fades in at rate 2;
            // once it is at zero, the overlay fades out at the same rate.
            if (temporizadorLockedInDemo.GetZero() == false)
            {
                fondoLockedInDemo.IncrementarFading(2);
            }
            else
            {
                fondoLockedInDemo.DecrementarFading(2f);
            }

            // The timer is updated after its check, so a value set inside the switch below is
            // first seen by that check on the next call.
            temporizadorLockedInDemo.Update();


            // Only one case runs per call. A state assigned inside a case takes effect on the next
            // call, because the switch is not re-entered.
            switch (accionMenuPrincipal) 
            {
                case cAccionMenuPrincipal.jugar:
					
					// During play, the upper black layer fades out at rate 1, and
					// ObtenerDatosParaVolverAPartida and GestionarHighscores run on every frame.
					terreno.fondoNegroSuperior.DecrementarFading(1f);
					ObtenerDatosParaVolverAPartida();

                    GestionarHighscores();

                    // Start pauses only when the player is not dead, no level change is pending,
                    // and the good-job, game-over, story-end and level-explanation overlays are
                    // all at 0 or below. If any of these conditions fails, the press is ignored
                    // this frame.
                    if (dBase.Input.GetGamepadState(false).Buttons.Start == ButtonState.Pressed
                            && !jugador.Muerto() 
                            && fondoGoodJob.Fading <= 0 && fondoGameOver.Fading <= 0
                            && fondoFinalHistoria.Fading <= 0 && fondoExplicacionNivel.Fading <= 0
                            && !pasarDeNivel)
                    {
                        dBase.Input.PushTime();
                        accionMenuPrincipal = cAccionMenuPrincipal.pausado;
                    }

                    break;

                case cAccionMenuPrincipal.haciaJugar:
                    
                    // Unlike the menu states, the upper black layer fades out here, at rate 2.
                    terreno.fondoNegroSuperior.DecrementarFading(2f);

                    // All four result overlays fade out together at rate 1, but only fondoPause
                    // gates the switch to jugar below.
                    fondoPause.DecrementarFading(1f);
                    fondoGameOver.DecrementarFading(1f);
                    fondoFinalHistoria.DecrementarFading(1f);
                    fondoGoodJob.DecrementarFading(1f);

                    if (fondoPause.Fading <= 0)
                    {
                        accionMenuPrincipal = cAccionMenuPrincipal.jugar;
                    }

                    break;

                case cAccionMenuPrincipal.pausado:

                    terreno.fondoNegroSuperior.DecrementarFading(2f);

                    // Input is read only once fondoPause has reached full fade (1 or more), so
                    // nothing is accepted while the screen is still appearing.
                    fondoPause.IncrementarFading(1f);

                    if (fondoPause.Fading >= 1f)
                    {
                        // Left on either stick or the D-pad pages back through
                        // listaTexturasFondoPause, and right pages forward. Because of the else,
                        // left wins when both directions are held.
                        if (dBase.Input.GetGamepadState(false).ThumbSticks.Left.X < 0 ||
                                        dBase.Input.GetGamepadState(false).DPad.Left == ButtonState.Pressed ||
                                        dBase.Input.GetGamepadState(false).ThumbSticks.Right.X < 0)
                        {
                            dBase.Input.PushTime();
                            sonido_cambioSeleccion.Play();
                            indiceTexturaFondoPause--;
                        }
                        else
                            if (dBase.Input.GetGamepadState(false).ThumbSticks.Left.X > 0 ||
                                            dBase.Input.GetGamepadState(false).DPad.Right == ButtonState.Pressed ||
                                            dBase.Input.GetGamepadState(false).ThumbSticks.Right.X > 0)
                            {
                                dBase.Input.PushTime();
                                sonido_cambioSeleccion.Play();
                                indiceTexturaFondoPause++;
                            }

                        // The index wraps in both directions: with 3 textures, 2 plus one becomes
                        // 0 and 0 minus one becomes 2. An empty list would leave the index at 0,
                        // and the lookup below would throw, so the list needs at least one
                        // texture.
                        if (indiceTexturaFondoPause > listaTexturasFondoPause.Count - 1)
                        {
                            indiceTexturaFondoPause = 0;
                        }

                        if (indiceTexturaFondoPause < 0)
                        {
                            indiceTexturaFondoPause = listaTexturasFondoPause.Count - 1;
                        }

                        // The chosen page is assigned on every frame the screen is fully shown,
                        // even when no page change happened.
                        fondoPause.Texture = listaTexturasFondoPause[indiceTexturaFondoPause];

                        // Start leaves the pause for the main menu (iniciar), and B resumes play
                        // through haciaJugar. Start is checked first, so it wins if both are
                        // pressed.
                        if (dBase.Input.GetGamepadState(false).Buttons.Start == ButtonState.Pressed)
                        {
                            dBase.Input.PushTime();
                            accionMenuPrincipal = cAccionMenuPrincipal.iniciar;
                        }
                        else
                            if (dBase.Input.GetGamepadState(false).Buttons.B == ButtonState.Pressed)
                            {
                                dBase.Input.PushTime();
                                accionMenuPrincipal = cAccionMenuPrincipal.haciaJugar;
                            }
                    }

                    break;

                case cAccionMenuPrincipal.enAyuda:

                    // Help reuses fondoPause, listaTexturasFondoPause and indiceTexturaFondoPause,
                    // so it opens on the page last shown on the pause screen. Unlike pausado, the
                    // upper black layer fades in here.
                    terreno.fondoNegroSuperior.IncrementarFading(2f);

                    fondoPause.IncrementarFading(1f);

                    if (fondoPause.Fading >= 1f)
                    {
                        if (dBase.Input.GetGamepadState(false).ThumbSticks.Left.X < 0 ||
                                        dBase.Input.GetGamepadState(false).DPad.Left == ButtonState.Pressed ||
                                        dBase.Input.GetGamepadState(false).ThumbSticks.Right.X < 0)
                        {
                            dBase.Input.PushTime();
                            sonido_cambioSeleccion.Play();
                            indiceTexturaFondoPause--;
                        }
                        else
                            if (dBase.Input.GetGamepadState(false).ThumbSticks.Left.X > 0 ||
                                            dBase.Input.GetGamepadState(false).DPad.Right == ButtonState.Pressed ||
                                            dBase.Input.GetGamepadState(false).ThumbSticks.Right.X > 0)
                            {
                                dBase.Input.PushTime();
                                sonido_cambioSeleccion.Play();
                                indiceTexturaFondoPause++;
                            }

                        if (indiceTexturaFondoPause > listaTexturasFondoPause.Count - 1)
                        {
                            indiceTexturaFondoPause = 0;
                        }

                        if (indiceTexturaFondoPause < 0)
                        {
                            indiceTexturaFondoPause = listaTexturasFondoPause.Count - 1;
                        }

                        fondoPause.Texture = listaTexturasFondoPause[indiceTexturaFondoPause];

                        // Both Start and B return to iniciar here; B does not resume play as it
                        // does on the pause screen.
                        if (dBase.Input.GetGamepadState(false).Buttons.Start == ButtonState.Pressed)
                        {
                            dBase.Input.PushTime();
                            accionMenuPrincipal = cAccionMenuPrincipal.iniciar;
                        }
                        else
                            if (dBase.Input.GetGamepadState(false).Buttons.B == ButtonState.Pressed)
                            {
                                dBase.Input.PushTime();
                                accionMenuPrincipal = cAccionMenuPrincipal.iniciar;
                            }

                    }

                    break;

                case cAccionMenuPrincipal.enHighscores:
                    // The highscore panel fades in at rate 1 over a black layer rising at rate 2,
                    // and navigation waits until the panel is full.
                    terreno.fondoNegroSuperior.IncrementarFading(2f);

                    fondoHighscores.IncrementarFading(1f);

                    if (fondoHighscores.Fading >= 1f)
                    {
                        // B, Start and A all lead to iniciar. These are separate ifs, so more than
                        // one may match in a frame, but the resulting state is the same.
                        if (dBase.Input.GetGamepadState(false).Buttons.B == ButtonState.Pressed)
                        {
                            dBase.Input.PushTime();
                            accionMenuPrincipal = cAccionMenuPrincipal.iniciar;
                        }

                        if (dBase.Input.GetGamepadState(false).Buttons.Start == ButtonState.Pressed
                            || dBase.Input.GetGamepadState(false).Buttons.A == ButtonState.Pressed)
                        {
                            dBase.Input.PushTime();
                            accionMenuPrincipal = cAccionMenuPrincipal.iniciar;
                        }

                        // Right and left step indiceModoParaHighscores between its two modes, 0
                        // and 1, with wrap-around, so one step from either end reaches the other
                        // mode.
                        if (dBase.Input.GetGamepadState(false).ThumbSticks.Left.X > 0 ||
                                dBase.Input.GetGamepadState(false).DPad.Right == ButtonState.Pressed)
                        {
                            dBase.Input.PushTime();
                            sonido_cambioSeleccion.Play();
                            indiceModoParaHighscores++;

                            if (indiceModoParaHighscores > 1)
                            {
                                indiceModoParaHighscores = 0;
                            }
                        }

                        if (dBase.Input.GetGamepadState(false).ThumbSticks.Left.X < 0 ||
                                dBase.Input.GetGamepadState(false).DPad.Left == ButtonState.Pressed)
                        {
                            dBase.Input.PushTime();
                            sonido_cambioSeleccion.Play();
                            indiceModoParaHighscores--;

                            if (indiceModoParaHighscores < 0)
                            {
                                indiceModoParaHighscores = 1;
                            }
                        }
                    }

                    // The text is appended to, not assigned, on every call in this state,
                    // including while the panel is still fading in. Mode 0 gets the story heading
                    // and mode 1 the survivor heading.
                    if (indiceModoParaHighscores == 0)
                    {
                        dBase.Highscore_Text.Texto += "Story Mode in...  \n\n";
                    }
                    else
                    {
                        dBase.Highscore_Text.Texto += "Survivor Mode in... \n\n";
                    }

                    // Five rows run from the hardest to the easiest label, and row i appends
                    // listaHighscores[mode, i]. For example, mode 1 and i = 2 append four spaces,
                    // "Normal... ", listaHighscores[1, 2] and a newline, so the array must be at
                    // least 2 by 5.
                    for (int i = 0; i < 5; i ++)
                    {
                        dBase.Highscore_Text.Texto += "    ";

                        if (i == 0)
                        {
                            dBase.Highscore_Text.Texto += "Impossible... ";
                        }
                        else
                            if (i == 1)
                            {
                                dBase.Highscore_Text.Texto += "Hard... ";
                            }
                            else
                                if (i == 2)
                                {
                                    dBase.Highscore_Text.Texto += "Normal... ";
                                }
                                else
                                    if (i == 3)
                                    {
                                        dBase.Highscore_Text.Texto += "Easy... ";
                                    }
                                    else
                                        if (i == 4)
                                        {
                                            dBase.Highscore_Text.Texto += "Very Easy... ";
                                        }

                        dBase.Highscore_Text.Texto += dBase.listaHighscores[indiceModoParaHighscores, i] + "\n";
                    }

                    break;

                case cAccionMenuPrincipal.gameOver:
                    
                    // Game over fades its own overlay in and the others out. Once it is full,
                    // Start or A moves to haciaIniciar, and dBase.FSpeed is written to the console
                    // at that moment.
                    terreno.fondoNegroSuperior.IncrementarFading(2f);

                    fondoPause.DecrementarFading(1f);
                    fondoGameOver.IncrementarFading(1f);
                    fondoFinalHistoria.DecrementarFading(1f);
                    fondoGoodJob.DecrementarFading(1f);
                    
                    if (fondoGameOver.Fading >= 1f)
                    {
                        if (dBase.Input.GetGamepadState(false).Buttons.Start == ButtonState.Pressed ||
                                dBase.Input.GetGamepadState(false).Buttons.A == ButtonState.Pressed)
                        {
                            Console.WriteLine("haciaIniciar desde gameOver  " + dBase.FSpeed);
                            dBase.Input.PushTime();
                            accionMenuPrincipal = cAccionMenuPrincipal.haciaIniciar;
                        }
                    }

                    break;

                case cAccionMenuPrincipal.finalHistoria:

                    terreno.fondoNegroSuperior.IncrementarFading(2f);

                    fondoPause.DecrementarFading(1f);
                    fondoGameOver.DecrementarFading(1f);
                    fondoFinalHistoria.IncrementarFading(1f);

                    // The texture name is reassigned every frame: the trial variant is chosen
                    // while Guide.IsTrialMode is true, and the full one otherwise.
                    if (Guide.IsTrialMode)
                    {
                        fondoFinalHistoria.TextureName = "fondoFinalHistoriaDemo";
                    }
                    else
                    {
                        fondoFinalHistoria.TextureName = "fondoFinalHistoria";
                    }

                    fondoGoodJob.DecrementarFading(1f);
                    
                    // As on the game-over screen, input waits for the overlay to be full, and
                    // Start or A leads to haciaIniciar rather than straight to iniciar.
                    if (fondoFinalHistoria.Fading >= 1f)
                    {
                        if (dBase.Input.GetGamepadState(false).Buttons.Start == ButtonState.Pressed
                                || dBase.Input.GetGamepadState(false).Buttons.A == ButtonState.Pressed)
                        {
                            dBase.Input.PushTime();
                            Console.WriteLine("haciaIniciar desde finalHistoria  " + dBase.FSpeed);
                            accionMenuPrincipal = cAccionMenuPrincipal.haciaIniciar;
                        }
                    }
                    
                    break;

                case cAccionMenuPrincipal.haciaIniciar:

                    // Every overlay fades out while the black layer keeps rising, and the state
                    // moves to iniciar once fondoPause reaches 0.
                    terreno.fondoNegroSuperior.IncrementarFading(2f);

                    fondoPause.DecrementarFading(1f);
                    fondoGameOver.DecrementarFading(1f);
                    fondoGoodJob.DecrementarFading(1f);
                    fondoFinalHistoria.DecrementarFading(1f);

                    if (fondoPause.Fading <= 0f)
                    {
                        accionMenuPrincipal = cAccionMenuPrincipal.iniciar;
                    }

                    break;

                case cAccionMenuPrincipal.iniciar:

                                        // The entries iniciar, survivor and salir share one shape.
                                        // Each calls ResetearObjetosSeguridad, waits for the pause
                                        // and highscore panels to fade out, resets the run, then
                                        // reads navigation. Down moves iniciar to survivor to
                                        // salir and back to iniciar; up goes the other way.
                                        terreno.fondoNegroSuperior.IncrementarFading(2f);

                    ResetearObjetosSeguridad();

					// Story-mode level definitions are selected as soon as this entry is
					// highlighted, before any confirmation.
					listaDefinicionNivelesActual = listaDefinicionNivelesStoryMode;

                    fondoPause.DecrementarFading(2f);
                    fondoHighscores.DecrementarFading(2f);

                    // Nothing below runs until both panels are at 0, and they fall at rate 2 from
                    // the two lines above.
                    if (fondoPause.Fading <= 0f && fondoHighscores.Fading <= 0f)
                    {
                        // GestionarDificultades, the meteor reset, the score reset and nivelJuego
                        // = 0 repeat on every idle menu frame. A run confirmed from this entry
                        // therefore starts at level 0 with cleared scores.
                        GestionarDificultades();

                        ResetMeteoritos(false);
                        ResetearPuntosObtenidosEnJuegoDeTodosLosPlayer();
                        nivelJuego = 0;

                        fondoPause.DecrementarFading(1);
                        fondoGameOver.DecrementarFading(1);
                        fondoGoodJob.DecrementarFading(1);
                        fondoFinalHistoria.DecrementarFading(1);

                        // The menu picture marks the highlighted entry: this name for iniciar,
                        // menuPrincipal_credits for survivor and menuPrincipal_salir for salir.
                        fondoMenuPrincipal.TextureName = "menuPrincipal_iniciar";
                        
                        // Navigation is read only when GestionarVueltaAPartida returns false and
                        // temporizadorEntreSeleccionesMenu reports zero.
                        if (GestionarVueltaAPartida() == false)
                        {
                            if (temporizadorEntreSeleccionesMenu.GetZero())
                            {
                                // Checks run in a fixed order: Y for help, X for highscores, then
                                // down, then up, and last Start or A. Only the first match in that
                                // order acts.
                                if (dBase.Input.GetGamepadState(false).Buttons.Y == ButtonState.Pressed)
                                {
                                    dBase.Input.PushTime();
                                    sonido_cambioSeleccion.Play();
                                    accionMenuPrincipal = cAccionMenuPrincipal.enAyuda;
                                }
                                else
                                    if (dBase.Input.GetGamepadState(false).Buttons.X == ButtonState.Pressed)
                                    {
                                        dBase.Input.PushTime();
                                        sonido_cambioSeleccion.Play();
                                        accionMenuPrincipal = cAccionMenuPrincipal.enHighscores;
                                    }
                                    else
                                        if (dBase.Input.GetGamepadState(true).ThumbSticks.Left.Y < 0 ||
                                                dBase.Input.GetGamepadState(false).DPad.Down == ButtonState.Pressed ||
                                                dBase.Input.GetGamepadState(true).ThumbSticks.Right.Y < 0)
                                        {
                                            dBase.Input.PushTime();
                                            sonido_cambioSeleccion.Play();
                                            accionMenuPrincipal = cAccionMenuPrincipal.survivor;
                                        }
                                        else
                                            if (dBase.Input.GetGamepadState(true).ThumbSticks.Left.Y > 0 ||
                                                    dBase.Input.GetGamepadState(false).DPad.Up == ButtonState.Pressed ||
                                                    dBase.Input.GetGamepadState(true).ThumbSticks.Right.Y > 0)
                                            {
                                                dBase.Input.PushTime();
                                                sonido_cambioSeleccion.Play();
                                                accionMenuPrincipal = cAccionMenuPrincipal.salir;
                                            }
                                            else
                                                if (dBase.Input.GetGamepadState(false).Buttons.Start == ButtonState.Pressed ||
                                                    dBase.Input.GetGamepadState(false).Buttons.A == ButtonState.Pressed)
                                                {
                                                    // In trial mode, confirming does not start a game.
                                                    // It sets the locked timer to 1, so
                                                    // fondoLockedInDemo fades in from the next call, and
                                                    // the state stays iniciar.
                                                    if (Guide.IsTrialMode == true)
                                                    {
                                                        temporizadorLockedInDemo.ActualTime = 1f;
                                                    }
                                                    else
                                                    {
                                                        dBase.Input.PushTime();
                                                        // fondoPause is already at 0 from the wait above, so
                                                        // haciaJugar switches to jugar on its first call.
                                                        ResetearAntesDeJugar();
                                                        accionMenuPrincipal = cAccionMenuPrincipal.haciaJugar;
                                                    }
                                                }
                            }
                        }
                    }

                    break;

                case cAccionMenuPrincipal.survivor:

                                        terreno.fondoNegroSuperior.IncrementarFading(2f);

                    ResetearObjetosSeguridad();

					// Survivor level definitions replace the current list while this entry is
					// highlighted. Confirming here starts a run without the trial-mode check that
					// iniciar makes.
					listaDefinicionNivelesActual = listaDefinicionNivelesSurvivor;

                    fondoPause.DecrementarFading(2f);
                    fondoHighscores.DecrementarFading(2f);

                    if (fondoPause.Fading <= 0f && fondoHighscores.Fading <= 0f)
                    {
                        GestionarDificultades();

                        ResetMeteoritos(false);
                        ResetearPuntosObtenidosEnJuegoDeTodosLosPlayer();
                        nivelJuego = 0;

                        // Unlike iniciar, this entry does not fade out the game-over, good-job or
                        // story-end overlays inside the idle block.
                        fondoMenuPrincipal.TextureName = "menuPrincipal_credits";
                        
                        if (GestionarVueltaAPartida() == false)
                        {
                            if (temporizadorEntreSeleccionesMenu.GetZero())
                            {
                                if (dBase.Input.GetGamepadState(false).Buttons.Y == ButtonState.Pressed)
                                {
                                    dBase.Input.PushTime();
                                    sonido_cambioSeleccion.Play();
                                    accionMenuPrincipal = cAccionMenuPrincipal.enAyuda;
                                }
                                else
                                    if (dBase.Input.GetGamepadState(false).Buttons.X == ButtonState.Pressed)
                                    {
                                        dBase.Input.PushTime();
                                        sonido_cambioSeleccion.Play();
                                        accionMenuPrincipal = cAccionMenuPrincipal.enHighscores;
                                    }
                                    else
                                        if (dBase.Input.GetGamepadState(true).ThumbSticks.Left.Y < 0 ||
                                                dBase.Input.GetGamepadState(false).DPad.Down == ButtonState.Pressed ||
                                                dBase.Input.GetGamepadState(true).ThumbSticks.Right.Y < 0)
                                        {
                                            dBase.Input.PushTime();
                                            sonido_cambioSeleccion.Play();
                                            // Down wraps on to salir and up returns to iniciar,
                                            // keeping the three-entry ring.
                                            accionMenuPrincipal = cAccionMenuPrincipal.salir;
                                        }
                                        else
                                            if (dBase.Input.GetGamepadState(true).ThumbSticks.Left.Y > 0 ||
                                                    dBase.Input.GetGamepadState(false).DPad.Up == ButtonState.Pressed ||
                                                    dBase.Input.GetGamepadState(true).ThumbSticks.Right.Y > 0)
                                            {
                                                dBase.Input.PushTime();
                                                sonido_cambioSeleccion.Play();
                                                accionMenuPrincipal = cAccionMenuPrincipal.iniciar;
                                            }
                                            else
                                                if (dBase.Input.GetGamepadState(false).Buttons.Start == ButtonState.Pressed ||
                                                    dBase.Input.GetGamepadState(false).Buttons.A == ButtonState.Pressed)
                                                {
                                                    dBase.Input.PushTime();
                                                    ResetearAntesDeJugar();
                                                    accionMenuPrincipal = cAccionMenuPrincipal.haciaJugar;
                                                }
                            }
                        }
                    }

                    break;

                case cAccionMenuPrincipal.salir:

                                        terreno.fondoNegroSuperior.IncrementarFading(2f);

                    // This entry does not assign listaDefinicionNivelesActual, so the list chosen
                    // by the previously highlighted entry stays in place.
                    ResetearObjetosSeguridad();
                    
                    fondoPause.DecrementarFading(2f);
                    fondoHighscores.DecrementarFading(2f);

                    if (fondoPause.Fading <= 0f && fondoHighscores.Fading <= 0f)
                    {
                        GestionarDificultades();

                        ResetMeteoritos(false);
                        ResetearPuntosObtenidosEnJuegoDeTodosLosPlayer();
                        nivelJuego = 0;

                        fondoMenuPrincipal.TextureName = "menuPrincipal_salir";
                        
                        if (GestionarVueltaAPartida() == false)
                        {
                            if (temporizadorEntreSeleccionesMenu.GetZero())
                            {
                                if (dBase.Input.GetGamepadState(false).Buttons.Y == ButtonState.Pressed)
                                {
                                    dBase.Input.PushTime();
                                    sonido_cambioSeleccion.Play();
                                    accionMenuPrincipal = cAccionMenuPrincipal.enAyuda;
                                }
                                else
                                    if (dBase.Input.GetGamepadState(false).Buttons.X == ButtonState.Pressed)
                                    {
                                        dBase.Input.PushTime();
                                        sonido_cambioSeleccion.Play();
                                        accionMenuPrincipal = cAccionMenuPrincipal.enHighscores;
                                    }
                                    else
                                        if (dBase.Input.GetGamepadState(true).ThumbSticks.Left.Y < 0 ||
                                                dBase.Input.GetGamepadState(false).DPad.Down == ButtonState.Pressed ||
                                                dBase.Input.GetGamepadState(true).ThumbSticks.Right.Y < 0)
                                        {
                                            // Down wraps to iniciar and up goes to survivor,
                                            // closing the ring.
                                            dBase.Input.PushTime();
                                            sonido_cambioSeleccion.Play();
                                            accionMenuPrincipal = cAccionMenuPrincipal.iniciar;
                                        }
                                        else
                                            if (dBase.Input.GetGamepadState(true).ThumbSticks.Left.Y > 0 ||
                                                    dBase.Input.GetGamepadState(false).DPad.Up == ButtonState.Pressed ||
                                                    dBase.Input.GetGamepadState(true).ThumbSticks.Right.Y > 0)
                                            {
                                                dBase.Input.PushTime();
                                                sonido_cambioSeleccion.Play();
                                                accionMenuPrincipal = cAccionMenuPrincipal.survivor;
                                            }
                                            else
                                                if (dBase.Input.GetGamepadState(false).Buttons.Start == ButtonState.Pressed ||
                                                    dBase.Input.GetGamepadState(false).Buttons.A == ButtonState.Pressed)
                                                {
                                                    dBase.Input.PushTime();
                                                    // Confirming here calls dBase.Game.Exit, the XNA
                                                    // request to end the game loop.
                                                    dBase.Game.Exit();
                                                }
                            }
                        }
                    }
                    break;
            }

            // The navigation timer is re-armed to 0.25 on the frame it reports zero, after the
            // switch has already read input. Menu input is therefore taken once per timer cycle,
            // and Update then runs on the new value.
            if (temporizadorEntreSeleccionesMenu.GetZero())
            {
                temporizadorEntreSeleccionesMenu.ActualTime = 0.25f;
            }

            temporizadorEntreSeleccionesMenu.Update();

            // The highscore text takes the panel's fade and an RQG one greater than the panel's,
            // so a panel RQG of 5 gives the text 6. Its position is fixed at (200, -100) on every
            // call.
            dBase.Highscore_Text.Fading = fondoHighscores.Fading;
            dBase.Highscore_Text.RQG = fondoHighscores.RQG + 1;

            dBase.Highscore_Text.Position2D = new Vector2(200, -100);
        }

        //----------------------------------------
        private void LoadSonidos()
        {
            // Loads seven level tracks, sonido_musica1 to sonido_musica7, at indexes 0 to 6.
            // UpdateSonidos maps each block of seven levels to one of them.
            for (int i = 0; i < 7; i++)
            {
                listaSonidosEscenario.Add(new cSound(dBase, "sonido_musica" + (i+1)));
            }

            // The menu track starts looping as soon as it is loaded, before UpdateSonidos first
            // runs.
            sonidoMenuPrincipal = new cSound(dBase, "sonido_musicaMenuPrincipal");
            sonidoMenuPrincipal.DoLoop();
        }

        //----------------------------------------
        private void ResetSonidos()
        {

        }

        //----------------------------------------
        private void UpdateSonidos()
        {
            // During play, the track at index nivelJuego / 7 loops and every other level track
            // stops. Integer division sends levels 0 to 6 to track 0 and level 15 to track 2; from
            // level 49 on the index is 7, which matches no track, so all of them stop.
            if (accionMenuPrincipal == cAccionMenuPrincipal.jugar)
            {
                for (int i = 0; i < listaSonidosEscenario.Count; i++)
                {
                    if (i == nivelJuego / 7)
                    {
                        listaSonidosEscenario[i].DoLoop();
                    }
                    else
                    {
                        listaSonidosEscenario[i].Stop();
                    }
                }
            }
            else
            {
                // Outside play, every level track is stopped.
                for (int i = 0; i < listaSonidosEscenario.Count; i++)
                {
                    listaSonidosEscenario[i].Stop();
                }
            }

            // Menu music loops only while iniciar, salir or survivor is the state. Play, pause,
            // help, highscores, the result screens and both transitions stop it.
            if (accionMenuPrincipal == cAccionMenuPrincipal.iniciar
                    || accionMenuPrincipal == cAccionMenuPrincipal.salir
                    || accionMenuPrincipal == cAccionMenuPrincipal.survivor)
            {
                sonidoMenuPrincipal.DoLoop();

                for (int i = 0; i < listaSonidosEscenario.Count; i++)
                {
                    listaSonidosEscenario[i].Stop();
                }
            }
            else
            {
                sonidoMenuPrincipal.Stop();
            }
        }

        //----------------------------------------
        private void CargarObjetosDemo()
        {
            // temporizadorDemo starts with ActualTime set to 12 * 60 = 720.
            temporizadorDemo = new cTimer(dBase);
            temporizadorDemo.ActualTime = 12 * 60;

            // The guest timer is created without setting ActualTime.
            temporizadorEresUnGuest = new cTimer(dBase);

            // The guest overlay gets its texture, a position of (12400, -384) and a 256 by 256
            // size.
            fondoEresUnGuest = new cFondo2D(  dBase, dMainNode, "Otras/planoNormal", "_PNG/fondoEresUnGuest"
                                            , new Vector2(12400, -384)
                                            , new Vector2(256, 256)
                                            , 9602, false);
            // The overlay starts at fading 0, the same empty level the other overlays in this
            // class are checked against.
            fondoEresUnGuest.Fading = 0;
        }
    }
