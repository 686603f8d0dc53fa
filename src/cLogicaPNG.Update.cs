/*
 * Advances the game logic each frame. Trial and guest handling runs first. Then, only while the
 * system guide is hidden, a state machine in logicState steps from loading the logos, through the
 * loading stages and the removal of the loading screen, into play, the main menu and level
 * transitions. Play and menu states move to levelTransition with ordenarResetearTodo set, and
 * levelTransition runs the full reset sequence whenever HayQueResetear allows before returning to
 * play. Last, the debug counter and the FPS counter tick while the base is unlocked.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
    public partial class cLogicaPNG
    {
        /// <summary>
        /// The switch in Update leaves loadingStage1 and loadingStage2 unchanged, so leaving them
        /// depends on LoadStage1 and LoadStage2; reseting has no case there.
        /// </summary>
        enum cLogicState
        {
            loadLogos,
            showLogos,
            loadingStage1,
            loadingStage2,
            toUpdating,
            updating,
            mainMenu,
            levelTransition,
            reseting
        }
        /// <summary>
        /// d_imposible is 1, so the values run from 1 to 5, ending with d_muyFacil at 5.
        /// </summary>
        enum cNivelesDificultad
        {
            d_imposible = 1,
            d_dificil,
            d_normal,
            d_facil,
            d_muyFacil
        }

        public enum cAccionMenuPrincipal
        {
            jugar,
            haciaJugar,
            pausado,
            enAyuda,
            enHighscores,

            haciaIniciar,
            iniciar,
            survivor,
            salir,
            gameOver,
            finalHistoria,
            /// <summary>
            /// jugando and jugar share the value 0, so a switch cannot list both as cases, and
            /// comparing either one with accionMenuPrincipal gives the same result.
            /// </summary>
            jugando = jugar // la logica de niveles lee jugando: es el mismo estado que el menu fija como jugar
        }

        private enum cEstadosLogosJuego
        {
            mostrandoLogo1,
            oscureciendoHacia1,
            mostrandoLogo2,
            oscureciendoHacia2,
            pidiendoStart,

            mostrandoHistoria1,
            mostrandoHistoria2,
            mostrandoHistoria3,
            mostrandoHistoria4,
            mostrandoHistoria5,
            mostrandoHistoria6,

            haciaMostrandoCargando,
            mostrandoCargando,

            terminando
        }

        /// <summary>
        /// Runs every frame before the state machine, even while the guide is visible, but does
        /// nothing until temporizadorEresUnGuest and fondoPurchase both exist.
        /// </summary>
        private void GestionarObjetosDemo()
        {
            if (temporizadorEresUnGuest != null && fondoPurchase != null)
            {
                //--- Gestion del mensaje de compra, para la demo
                if (Guide.IsTrialMode)
                {
                    if (temporizadorDemo != null)
                    {
                        // In trial mode the purchase background fades in by 1 each frame and the
                        // demo timer runs; once it reaches zero, the game exits.
                        fondoPurchase.IncrementarFading(1f);
                        temporizadorDemo.Update();

                        if (temporizadorDemo.GetZero())
                        {
                            dBase.Game.Exit();
                        }
                    }
                }
                else
                {
                    if (fondoPurchase != null)
                    {
                        // Outside trial mode, CargarSectoresFinales is called on every frame that
                        // gets this far, and the purchase background fades out.
                        CargarSectoresFinales();
                        fondoPurchase.DecrementarFading(1f);
                    }
                }
                bool bAccionMenuPrincipal;

                // Only iniciar, survivor and salir count. In trial mode these add a fade-in of 2
                // on top of the 1 above; otherwise the background fades out by 2. Example: in
                // trial mode during iniciar, the background gains 1 + 2 in one frame.
                if (accionMenuPrincipal == cAccionMenuPrincipal.iniciar || 
                    accionMenuPrincipal == cAccionMenuPrincipal.survivor ||
                    accionMenuPrincipal == cAccionMenuPrincipal.salir)
                    bAccionMenuPrincipal = true;
                else
                    bAccionMenuPrincipal = false;

                bool bAccionMenuPrincipalDemo = (bAccionMenuPrincipal && Guide.IsTrialMode);

                if (bAccionMenuPrincipalDemo)
                {
                    fondoPurchase.IncrementarFading(2f);
                }
                else
                {
                    fondoPurchase.DecrementarFading(2f);
                }

                // Once the guest timer reads zero, the guest message fades out by 4 and the Back
                // button can open the marketplace; before that, the else branch fades the message
                // in by 4.
                if (temporizadorEresUnGuest.GetZero())
                {
                    //--- Aqui ponemos las comprobaciones sobre el M$MKP!
                    fondoEresUnGuest.DecrementarFading(4f);

                    bool teccruzaPrincipal = false;

                    if (Guide.IsTrialMode)
                    {
                        if (bAccionMenuPrincipal && bAccionMenuPrincipalDemo)
                        {
                            // Back starts the purchase path only in trial mode while one of the
                            // three counted actions is chosen; the timer is set to 1 and
                            // teccruzaPrincipal lets the block below run.
                            if (dBase.Input.GetGamepadState(true).Buttons.Back == ButtonState.Pressed)
                            {
                                temporizadorEresUnGuest.ActualTime = 1f;
                                teccruzaPrincipal = true;
                            } 
                        }
                    }


                    try  // si no se hace esto, cuando es guest, falla el Guide.IsTrialMode!!!
                    {
                        if (Guide.IsTrialMode)
                        {
                            if (Guide.IsVisible == false)
                            {
                                if (teccruzaPrincipal == true)
                                {
                                    bool buscadoSignedInGamer = false;
                                    int indicesignedingamer = -1;
                                    // Scans every signed-in gamer for the active player index; the
                                    // last match found is kept, and -1 means no match.
                                    for (int i = 0; i < Gamer.SignedInGamers.Count; i++)
                                    {
                                        if (Gamer.SignedInGamers[i].PlayerIndex == dBase.Input.IndicePlayerActual)
                                        {
                                            indicesignedingamer = i;
                                            buscadoSignedInGamer = true;
                                        }
                                    }


                                    if (indicesignedingamer != -1)
                                    {

                                        // The marketplace opens only for a gamer whose privileges
                                        // allow buying content; then the timer is set to 0,
                                        // otherwise it stays at 1.
                                        if ((buscadoSignedInGamer == true) && (Gamer.SignedInGamers.Count > 0) && Gamer.SignedInGamers[indicesignedingamer].Privileges.AllowPurchaseContent)
                                        {

                                            Guide.ShowMarketplace(dBase.Input.IndicePlayerActual);//Muestra el MKP??

                                            temporizadorEresUnGuest.ActualTime = 0f; // Para que en esta pantalla no se vea la chorrada del "eres un guest", éste salía antes de 
                                            //aparecer el mkp o sus avisos
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (GamerPrivilegeException)// es un guest
                    {
                        // A GamerPrivilegeException from these checks is treated as a guest and
                        // answered with the sign-in screen, shown with one pane and online
                        // profiles only.
                        Guide.ShowSignIn(1, true);//mostramos la ventana para iniciar una sessión
                    }
                }
                else
                {
                    {
                        fondoEresUnGuest.IncrementarFading(4f);
                    }
                }

                // The guest timer advances on every frame that passes the null check at the top,
                // whichever branch ran.
                temporizadorEresUnGuest.Update();
            }
        }

        /// <summary>
        /// While the guide is visible, the state machine is frozen, but demo handling and the FPS
        /// counter keep running.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            GestionarObjetosDemo();

            if (!Guide.IsVisible)
            {
                switch (logicState)
                {
                    // Loads demo objects, sounds and logos in one frame; logo display starts on
                    // the next frame.
                    case cLogicState.loadLogos:
                        CargarObjetosDemo();
                        LoadSonidos();
                        LoadLogosJuego();
                        logicState = cLogicState.showLogos;
                        break;

                    case cLogicState.showLogos:
                        if (mostrarLogosJuego)
                        {
                            UpdateLogosJuego();
                        }
                        else
                        {
                            logicState = cLogicState.loadingStage1;
                        }

                        break;

                    case cLogicState.loadingStage1:
                        LoadStage1();
                        break;

                    case cLogicState.loadingStage2:
                        LoadStage2();
                        break;

                    case cLogicState.toUpdating:
                        // Waits until QuitarFondoCargando returns true. The flag makes the logo
                        // and loading backgrounds be hidden and their textures disposed only once,
                        // with hiding done before disposal.
                        if (QuitarFondoCargando())
                        {
                            if (quitarFondosLogosDeMemoria)
                            {
                                quitarFondosLogosDeMemoria = false;
                                fondoLogo1.Visible = false;
                                fondoLogo2.Visible = false;
                                fondoCargando.Visible = false;

                                fondoLogo1.Texture.Dispose();
                                fondoLogo2.Texture.Dispose();
                                fondoCargando.Texture.Dispose();
                            }
                            logicState = cLogicState.updating;

                        }

                        break;

                    case cLogicState.updating:

                        UpdateCamera();

                        UpdateMenuPrincipal();


                        // Camera and menu update even while paused; every other play subsystem
                        // stops while GetPausado is true.
                        if (!GetPausado())
                        {
                            UpdateTerrain();

                            UpdateFantasmas();

                            UpdateJefeFinal();

                            UpdateItems();

                            UpdatePlayers();

                            UpdateOndasEnergia();

                            UpdateOnomatopeyas();

                            UpdateNubesToxicas();

                            UpdateMeteoritos();

                            UpdatePartida();

                            UpdateNoche();

                            UpdateHud(true);

                            UpdateSonidos();
                        }

                        // The transition check runs before the menu check, so if both block in the
                        // same frame, the state ends as mainMenu with ordenarResetearTodo already
                        // set.
                        if (GetBloquearPorTransicion())
                        {
                            ordenarResetearTodo = true;
                            logicState = cLogicState.levelTransition;
                        }

                        if (GetBloquearPorMenuPrincipal())
                            logicState = cLogicState.mainMenu;
                        break;

                    case cLogicState.mainMenu:
                        UpdateCamera();

                        UpdateMenuPrincipal();

                        UpdateNoche();

                        UpdateHud(false); //Para que actualice la posición del Avatar

                        UpdateSonidos();



                        // When the menu stops blocking, every game goes through a full reset behind
                        // the level card, so no frame of the previous game runs first. Later
                        // returns also put the players back in the portal.
                        if (!GetBloquearPorMenuPrincipal())
                        {
                            if (firstTimeInGame)
                            {
                                ordenarResetearTodo = true;
                                firstTimeInGame = false;
                                logicState = cLogicState.levelTransition;
                            }
                            else
                            {
                                jugador.PutInPortal();
                                ordenarResetearTodo = true;
                                logicState = cLogicState.levelTransition;
                            }
                        }
                        break;

                    case cLogicState.levelTransition:
                        UpdateCamera();
                        UpdatePartidaTransicionEntreNiveles();

                        // Resets run only on frames where HayQueResetear returns true, starting
                        // with InicializarPartida; the state returns to updating as soon as the
                        // transition stops blocking, which can happen in the same frame.
                        if (HayQueResetear())
                        {
                            InicializarPartida();
                            ResetPlayers();
                            ResetItems();
                            ResetFantasmas(false, true);
                            ResetJefeFinal();
                            ResetTerrain();
                            ResetOndasEnergia();
                            ResetOnomatopeyas();
                            ResetNubesToxicas();
                            ResetMeteoritos(true);
                            ResetHUD();
                            ResetSonidos();
                        }

                        if (!GetBloquearPorTransicion())
                            logicState = cLogicState.updating;

                        break;
                }
            }

            // Skipped while the base is locked, so DebugCont counts only unlocked frames;
            // FPSCounter may still be null and is then not updated.
            if (!dBase.Locked)
            {
                dBase.Basics.DebugCont = dBase.Basics.DebugCont + 1;
                if (FPSCounter != null)
                    FPSCounter.Update(gameTime);

            }
        }
    }
