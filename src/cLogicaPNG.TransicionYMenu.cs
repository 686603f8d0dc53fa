/*
 * Runs the player's per-frame targeting and update, the toxic-cloud hooks, the between-levels
 * card, and main-menu support for this partial class. Each frame the player step reads the
 * gamepad, picks a ray target (the ray machine, the last ghost or the nearest fitting ghost) and
 * passes it to the player's AI update. The transition card is a timer plus a fade that the other
 * card elements mirror; HayQueResetear reports the one moment when a pending reset is hidden
 * behind the fully opaque card. The menu code keeps difficulty, highscores and the five save_
 * fields on dBase, where -1 in any of them means there is no game to return to.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SpriteSheetRuntime;

public partial class cLogicaPNG {

#region Update de cada jugador.

    public void UpdateThreadedPlayers() {
        // Cleared at the start and set again at the end, so code reading this flag sees false
        // while the player step is still running.
        dBase.PlayersThreadFinished = false;

        //-------------------------------> needed for pause if the user returns to game after dying
        jugador.ActiveChar = true;
        //------------------------------->
        movableTargetActual = null;

        //-------------------------------> Al cambiar de boton se olvida el ultimo objetivo
        if (dBase.Input.GetGamepadState(true).Buttons.X == ButtonState.Pressed && ultimoBotonPresionado != 0)
            jugador.MovableTargetUltimo = null;
        if (dBase.Input.GetGamepadState(true).Buttons.Y == ButtonState.Pressed && ultimoBotonPresionado != 1)
            jugador.MovableTargetUltimo = null;
        if (dBase.Input.GetGamepadState(true).Buttons.A == ButtonState.Pressed && ultimoBotonPresionado != 2)
            jugador.MovableTargetUltimo = null;
        if (dBase.Input.GetGamepadState(true).Buttons.B == ButtonState.Pressed && ultimoBotonPresionado != 3)
            jugador.MovableTargetUltimo = null;

        // These checks run after the comparisons above, so the comparisons still see the previous
        // button. If several buttons are held, the last matching check (B) wins.
        if (dBase.Input.GetGamepadState(true).Buttons.X == ButtonState.Pressed)
            ultimoBotonPresionado = 0;
        if (dBase.Input.GetGamepadState(true).Buttons.Y == ButtonState.Pressed)
            ultimoBotonPresionado = 1;
        if (dBase.Input.GetGamepadState(true).Buttons.A == ButtonState.Pressed)
            ultimoBotonPresionado = 2;
        if (dBase.Input.GetGamepadState(true).Buttons.B == ButtonState.Pressed)
            ultimoBotonPresionado = 3;

        // RightShoulder counts as firing here, but it is not recorded as a last button.
        bool pulsadoAlgunBoton = false;
        if (dBase.Input.GetGamepadState(true).Buttons.X == ButtonState.Pressed ||
        dBase.Input.GetGamepadState(true).Buttons.Y == ButtonState.Pressed ||
        dBase.Input.GetGamepadState(true).Buttons.A == ButtonState.Pressed ||
        dBase.Input.GetGamepadState(true).Buttons.B == ButtonState.Pressed ||
        dBase.Input.GetGamepadState(true).Buttons.RightShoulder == ButtonState.Pressed) {
            pulsadoAlgunBoton = true;
        }

        // The ray machine takes priority over ghosts when it lies in the player's detection cone,
        // unless the ray is fire or either BFG type. Choosing it also drops any remembered ghost.
        if (pulsadoAlgunBoton && dBase.Basics.EstaEnConoDeDeteccion(jugador.Position2D, terreno.RayMachine.Position2D, jugador.UltimaDireccionPersonaje, jugador.Aspirador.DistanciaMaximaRayo) && jugador.Aspirador.TipoRayo != cAspirador.cTipoRayo.rayoFuego && jugador.Aspirador.TipoRayo != cAspirador.cTipoRayo.rayoBFGRapido && jugador.Aspirador.TipoRayo != cAspirador.cTipoRayo.rayoBFGLento) {
            terreno.ActivarRayMachine();
            movableTargetActual = terreno.RayMachine;
            jugador.MovableTargetUltimo = null;
        } else {
            // Releasing every button forgets the target, so a remembered ghost only survives while
            // some fire button is held.
            if (!pulsadoAlgunBoton && jugador.MovableTargetUltimo != null) {
                jugador.MovableTargetUltimo = null;
            }

            int indiceTargetEscogido = -1;

            // The remembered ghost is kept if it is still alive and closer than the ray's maximum
            // distance; unlike a new pick, this check does not test the cone. Setting i to 999999
            // ends the loop at the first match.
            if (jugador.MovableTargetUltimo != null)
                for (int i = 0; i < fantasmaList.Count; i++) {
                    if (!fantasmaList[i].EsTipoFantasmaMuerto && fantasmaList[i] == jugador.MovableTargetUltimo) {
                        float distanciaAFantasma = Math.Abs(Vector2.Distance(jugador.Position2D, fantasmaList[i].Position2D));

                        if (distanciaAFantasma < jugador.Aspirador.DistanciaMaximaRayo) {
                            indiceTargetEscogido = i;
                            i = 999999;
                        }
                    }
                }

            // With no kept target, a fresh pick is made only while a button is held.
            if (indiceTargetEscogido == -1) {
                if (pulsadoAlgunBoton) {
                    // Starts from the X component of that cGenericMovable constant as the upper
                    // bound, so only ghosts nearer than it can be chosen.
                    float distanciaMinima = cGenericMovable.POSICIONATOMARPORCULO2D.X;
                    for (int i = 0; i < fantasmaList.Count; i++) {
                        // True while the ghost is a valid target; each rule below clears it.
                        bool aplica = true;

                        if (fantasmaList[i].EsTipoFantasmaMuerto)
                            aplica = false;
                        // Each coloured ray only reaches ghosts of its own colour, and the fire
                        // ray only reaches the three zombie types. With a BFG ray no ghost is ever
                        // chosen.
                        if (jugador.Aspirador.RayoAzul && !fantasmaList[i].EsTipoFantasma(cFantasma2D.cTipoFantasma.azul))
                            aplica = false;
                        if (jugador.Aspirador.RayoVerde && !fantasmaList[i].EsTipoFantasma(cFantasma2D.cTipoFantasma.verde))
                            aplica = false;
                        if (jugador.Aspirador.RayoRojo && !fantasmaList[i].EsTipoFantasma(cFantasma2D.cTipoFantasma.rojo))
                            aplica = false;
                        if (jugador.Aspirador.RayoFuego && !fantasmaList[i].EsTipoFantasma(cFantasma2D.cTipoFantasma.zombie1) && !fantasmaList[i].EsTipoFantasma(cFantasma2D.cTipoFantasma.zombie2) && !fantasmaList[i].EsTipoFantasma(cFantasma2D.cTipoFantasma.zombie3))
                            aplica = false;
                        if (jugador.Aspirador.RayoBFGRapido || jugador.Aspirador.RayoBFGLento)
                            aplica = false;

                        if (aplica) {
                            float distanciaAFantasma = Math.Abs(Vector2.Distance(jugador.Position2D, fantasmaList[i].Position2D));

                            // Keeps the nearest fitting ghost that is also inside the detection
                            // cone; distanciaMinima shrinks each time one is taken.
                            if (distanciaAFantasma < distanciaMinima && dBase.Basics.EstaEnConoDeDeteccion(jugador.Position2D, fantasmaList[i].Position2D, jugador.UltimaDireccionPersonaje, jugador.Aspirador.DistanciaMaximaRayo)) {
                                distanciaMinima = Math.Abs(Vector2.Distance(jugador.Position2D, fantasmaList[i].Position2D));
                                indiceTargetEscogido = i;
                            }
                        }
                    }
                }
            }

            // The chosen ghost becomes both this frame's target and the remembered one, so the
            // next frame keeps it while a button stays held.
            if (indiceTargetEscogido != -1) {
                movableTargetActual = fantasmaList[indiceTargetEscogido];
                jugador.MovableTargetUltimo = movableTargetActual;
            } else {
                jugador.MovableTargetUltimo = null;
            }
        }

        // movableTargetActual may be null here, meaning there is no target this frame.
        jugador.UpdateIA((int)(nivelDificultadActual), jugador, 1, terreno, movableTargetActual, manejadorOndasEnergia, fantasmaList);

        dBase.PlayersThreadFinished = true;
    }
    //---------------------------------------------------------
    public void UpdatePlayers() {
        UpdateThreadedPlayers();
    }
#endregion

#region Planeta Noche

    private void LoadNoche() {
    }

    private void UpdateNoche() {

    }
#endregion

#region Nubes Toxicas

    public void LoadNubesToxicas() {
        dBase.LoadingText = "Nubes Toxicas";

        // ResetNubesToxicas and UpdateNubesToxicas call this manager directly, so they depend on
        // it having been built here.
        manejadorNubesToxicas = new cManejadorNubesToxicas(dBase, dMainNode);
    }
    public void ResetNubesToxicas() {
        manejadorNubesToxicas.Reset();
    }
    public void UpdateNubesToxicas() {
        manejadorNubesToxicas.UpdateIA();
    }

#endregion

#region Transicion Entre Niveles

    private void LoadTransicionEntreNiveles() {
        dBase.LoadingText = "LevelTransition";
        Console.WriteLine("-> Loading levelTransition");

        temporizadorTransicionEntreNiveles = new cTimer(dBase);
        // The timer starts high, so right after loading the card counts as still running and
        // GetBloquearPorTransicion returns true.
        temporizadorTransicionEntreNiveles.ActualTime = 200000;
        fondoTransicionEntreNiveles = new cBasic2DObject(dBase, "_PNG/fondoTransicionNiveles", new Vector2(512, -384), new Vector2(1024, 768), 9000, false);
        fondoTransicionEntreNiveles.Fading = 0;
        // The active content manager is switched so the explanation texture loads through the
        // ExplicacionesNivel manager, then switched back so later loads go through Juego.
        dBase.ActiveContentManager = (int)cBase.cContentManagersIndex.ExplicacionesNivel;
        fondoExplicacionNivel = new cBasic2DObject(dBase, "_PNG/explicaciones/explicacion_nivel_1", new Vector2(380, -480), new Vector2(200, 200), 9001, false);
        fondoExplicacionNivel.Fading = 0;
        dBase.ActiveContentManager = (int)cBase.cContentManagersIndex.Juego;
        indicadorNivelActual = new cCypher2D(dBase, new Vector2(400, -527), new Vector2(18, 22), 4, 9002);
        indicadorNivelActual.Fading = 0;
        indicadorSectorActual = new cCypher2D(dBase, new Vector2(415, -557), new Vector2(18, 22), 4, 9002);
        indicadorSectorActual.Fading = 0;
        // No reset is pending after loading.
        ordenarResetearTodo = false;
        Console.WriteLine("-> OK");
    }
    private void ActivarTransicionEntreNiveles() {
        temporizadorTransicionEntreNiveles.ActualTime = 200000;
        dBase.ActiveContentManager = (int)cBase.cContentManagersIndex.ExplicacionesNivel;
        // Unloads the explanations manager before the texture name is changed, so the previous
        // card is released. The name is numbered from tipoNivel plus one; tipoNivel 0 gives
        // explicacion_nivel_1.
        dBase.ContentManager.Unload();
        fondoExplicacionNivel.TextureName = "_PNG/explicaciones/explicacion_nivel_" + (listaDefinicionNivelesActual[nivelJuego].defNivel.tipoNivel + 1);
        dBase.ActiveContentManager = (int)cBase.cContentManagersIndex.Juego;
    }
    private bool GetBloquearPorTransicion() {
        // Gameplay stays blocked while the timer is still counting and also while the card is
        // fading out after it reaches zero.
        return (!temporizadorTransicionEntreNiveles.GetZero() || fondoExplicacionNivel.Fading > 0);
    }
    private bool HayQueResetear() {
        // Returns true only once per order: the flag is cleared on the first call that finds the
        // card fully opaque, so the reset happens while the card covers the screen.
        if (ordenarResetearTodo && fondoExplicacionNivel.Fading >= 1) {
            ordenarResetearTodo = false;
            return true;
        }

        return false;
    }
    private void UpdatePartidaTransicionEntreNiveles() {
        // B skips the wait, but only once the card is fully shown.
        if (dBase.Input.GetGamepadState(true).Buttons.B == ButtonState.Pressed && fondoExplicacionNivel.Fading >= 1) {
            temporizadorTransicionEntreNiveles.ActualTime = 0;
        }

        // The card fades in four times faster than it fades out.
        if (temporizadorTransicionEntreNiveles.GetZero()) {
            fondoExplicacionNivel.DecrementarFading(1);
        } else {
            fondoExplicacionNivel.IncrementarFading(4);
        }
        // The background and both counters copy the explanation's fading, so the whole card
        // appears and disappears together.
        fondoTransicionEntreNiveles.Fading = fondoExplicacionNivel.Fading;
        indicadorNivelActual.Fading = fondoExplicacionNivel.Fading;
        // Levels are grouped in eights: nivelJuego 10 shows level 10/8+1 = 2 and sector 10%8+1 =
        // 3.
        indicadorNivelActual.SetValue(nivelJuego / 8 + 1);
        indicadorSectorActual.Fading = fondoExplicacionNivel.Fading;
        indicadorSectorActual.SetValue(nivelJuego % 8 + 1);

        temporizadorTransicionEntreNiveles.Update();
    }

#endregion

#region Menu Principal

    private void LoadMenuPrincipal() {
        dBase.LoadingText = "MainMenu";
        Console.WriteLine("-> Loading mainMenu");
        temporizadorEntreSeleccionesMenu = new cTimer(dBase);

        //----------------------------> Dificultades
        fondoDificultad = new cFondo2D(dBase, dMainNode, "Otras/planoNormal", "_PNG/fondoDificultad_1", new Vector2(12620, -640), new Vector2(200, 50), 9601, false);
        // Loads textures fondoDificultad_1 to _5; GestionarDificultades picks one with index
        // difficulty minus one.
        for (int i = 0; i < 5; i++) {
            listaTexturasFondoDificultad.Add(dBase.ContentManager.Load<Texture2D>("texturas/_PNG/fondoDificultad_" + (i + 1).ToString()));
        }
        //----------------------------> Back To Game
        fondoBackToGame = new cFondo2D(dBase, dMainNode, "Otras/planoNormal", "_PNG/fondoBackToGame", new Vector2(12150, -640), new Vector2(200, 50), 9601, false);
        fondoBackToGame.Fading = 0;
        //----------------------------> Purchase
        fondoPurchase = new cFondo2D(dBase, dMainNode, "Otras/planoNormal", "_PNG/fondoDemo", new Vector2(12380, -640), new Vector2(200, 50), 9601, false);
        fondoPurchase.Fading = 0;
        //----------------------------> Locked In Demo
        fondoLockedInDemo = new cFondo2D(dBase, dMainNode, "Otras/planoNormal", "_PNG/fondoLockedInDemo", new Vector2(12400, -384), new Vector2(256, 256), 9601, false);
        fondoLockedInDemo.Fading = 0;
        temporizadorLockedInDemo = new cTimer(dBase);
        //----------------------------> Opciones Principales
        fondoMenuPrincipal = new cFondo2D(dBase, dMainNode, "Otras/planoNormal", "menuPrincipal_iniciar", new Vector2(12400, -384), new Vector2(500, 500), 9600, true);
        //----------------------------> Fondo Pause (al apretar x)
        indiceTexturaFondoPause = 0;
        fondoPause = new cBasic2DObject(dBase, "_PNG/Ayuda/fondoPause1", new Vector2(512, -384), new Vector2(1024, 768), 85002, false);
        fondoPause.Fading = 0;
        // Nine pause textures, fondoPause1 to fondoPause9, loaded in order.
        for (int i = 0; i < 9; i++) {
            listaTexturasFondoPause.Add(dBase.ContentManager.Load<Texture2D>("texturas/_PNG/Ayuda/fondoPause" + (i + 1).ToString()));
        }
        //----------------------------> Fondo Highscores
        fondoHighscores = new cBasic2DObject(dBase, "_PNG/fondoHighscores", new Vector2(512, -384), new Vector2(1024, 768), 85002, false);
        fondoHighscores.Fading = 0;
        //----------------------------> Fondo No Hay Controlador
        fondoNoHayControlador = new cBasic2DObject(dBase, "fondoNoHayControlador", new Vector2(512, -384), new Vector2(512, 512), 999999, true);
        fondoNoHayControlador.Fading = 0;
        //----------------------------> Fondo game Over
        fondoGameOver = new cBasic2DObject(dBase, "fondoGameOver", new Vector2(512, -384), new Vector2(400, 400), 85001, true);
        fondoGameOver.Fading = 0;
        //----------------------------> Fondo Final Historia
        fondoFinalHistoria = new cBasic2DObject(dBase, "fondoFinalHistoria", new Vector2(512, -384), new Vector2(1024, 768), 999990, true);
        fondoFinalHistoria.Fading = 0;
        //----------------------------> Fondo Good Job
        fondoGoodJob = new cBasic2DObject(dBase, "fondoGoodJob", new Vector2(512, -384), new Vector2(400, 400), 85000, true);
        fondoGoodJob.Fading = 0;

        //----------------------------> Accion Menu Principal por defecto.
        accionMenuPrincipal = cAccionMenuPrincipal.iniciar;
        //----------------------------> Sonidos
        sonido_cambioSeleccion = new cSound(dBase, "sonido_cambioSeleccion");
        Console.WriteLine("-> OK");
    }
    private void GestionarDificultades() {
        // Left raises the enum value and Right lowers it.
        if (dBase.Input.GetGamepadState(false).DPad.Left == ButtonState.Pressed) {
            dBase.Input.PushTime();
            sonido_cambioSeleccion.Play();
            nivelDificultadActual++;
        } else if (dBase.Input.GetGamepadState(false).DPad.Right == ButtonState.Pressed) {
            dBase.Input.PushTime();
            sonido_cambioSeleccion.Play();
            nivelDificultadActual--;
        }

        // The range wraps around: d_imposible is the lowest allowed value and d_muyFacil the
        // highest, so stepping past one end lands on the other.
        if (nivelDificultadActual > cNivelesDificultad.d_muyFacil)
            nivelDificultadActual = cNivelesDificultad.d_imposible;
        if (nivelDificultadActual < cNivelesDificultad.d_imposible)
            nivelDificultadActual = cNivelesDificultad.d_muyFacil;

        // Difficulty minus one is the list index, so the lowest difficulty value shows
        // fondoDificultad_1.
        fondoDificultad.Texture = listaTexturasFondoDificultad[(int)(nivelDificultadActual) - 1];
    }

    private bool GetBloquearPorMenuPrincipal() {
        // Input is blocked in every menu state except play, pause, game over, end of story and
        // the move into play.
        return (accionMenuPrincipal != cAccionMenuPrincipal.jugar &&
                accionMenuPrincipal != cAccionMenuPrincipal.pausado &&
                accionMenuPrincipal != cAccionMenuPrincipal.gameOver &&
                accionMenuPrincipal != cAccionMenuPrincipal.finalHistoria &&
                !(accionMenuPrincipal == cAccionMenuPrincipal.haciaJugar));
    }
    /// <summary>
    /// True only in the pause state; being in any other menu state gives false.
    /// </summary>
    private bool GetPausado() {
        return accionMenuPrincipal == cAccionMenuPrincipal.pausado;
    }

    //------------------> Reset de cosas del nivel al dar al play.
    private void ResetearAntesDeJugar() {
        // Lives scale with the difficulty value, so the higher, easier values give more lives; a
        // value of 2 gives 6.
        jugador.NumeroVidasPlayers = 3 * (int)nivelDificultadActual;
        // Also restarts the transition card for the current level.
        ActivarTransicionEntreNiveles();
    }

    //------------------> Highscores!
    private void GestionarHighscores() {
        // The table is indexed by the mode of the first level in the active list and by difficulty
        // minus one. It is only written when the score beats the stored one.
        if (jugador.PuntosObtenidosEnJuego > dBase.listaHighscores[listaDefinicionNivelesActual[0].Tipo, ((int)(nivelDificultadActual) - 1)])
            dBase.listaHighscores[listaDefinicionNivelesActual[0].Tipo, ((int)(nivelDificultadActual) - 1)] = jugador.PuntosObtenidosEnJuego;
    }

    //------------------> Ultimos puntos jugados para el uso del "Back To Game"

    private void ObtenerDatosParaVolverAPartida() {
        dBase.save_ultimoPuntoDeJuego = nivelJuego;
        dBase.save_ultimoModoDeJuego = listaDefinicionNivelesActual[0].Tipo;
        dBase.save_ultimoNivelDeDificultad = (int)(nivelDificultadActual);
        // Points are saved only while the Good Job or Game Over overlay is visible; otherwise the
        // earlier saved points stay.
        if (fondoGoodJob.Fading > 0 || fondoGameOver.Fading > 0)
            dBase.save_ultimoPuntosAcumulados = jugador.PuntosObtenidosEnJuego;
        dBase.save_ultimoNumeroVidasJugador = jugador.NumeroVidasPlayers;
    }
    private void ResetearDatosParaVolverAPartida() {
        // -1 in any field marks that there is no game to return to.
        dBase.save_ultimoPuntoDeJuego = -1;
        dBase.save_ultimoModoDeJuego = -1;
        dBase.save_ultimoNivelDeDificultad = -1;
        dBase.save_ultimoPuntosAcumulados = -1;
        dBase.save_ultimoNumeroVidasJugador = -1;
    }

    private bool HayDatosParaVolverAPartida() {
        // Every field must be set; a single -1, such as points never saved, turns off Back To
        // Game.
        return (dBase.save_ultimoPuntoDeJuego >= 0 && dBase.save_ultimoModoDeJuego >= 0 && dBase.save_ultimoNivelDeDificultad >= 0 && dBase.save_ultimoPuntosAcumulados >= 0 && dBase.save_ultimoNumeroVidasJugador >= 0);
    }

    private bool GestionarVueltaAPartida() {
        // Only allowed when neither the pause nor the highscores overlay is still visible.
        if (dBase.Input.GetGamepadState(false).Buttons.B == ButtonState.Pressed && HayDatosParaVolverAPartida() && fondoPause.Fading <= 0 && fondoHighscores.Fading <= 0) {
            dBase.Input.PushTime();
            sonido_cambioSeleccion.Play();
            nivelJuego = dBase.save_ultimoPuntoDeJuego;
            nivelDificultadActual = (cNivelesDificultad)dBase.save_ultimoNivelDeDificultad;
            // Any saved mode other than story mode restores the survivor list.
            if (dBase.save_ultimoModoDeJuego == cDefinicionNivel.cModoJuego.storyMode)
                listaDefinicionNivelesActual = listaDefinicionNivelesStoryMode;
            else
                listaDefinicionNivelesActual = listaDefinicionNivelesSurvivor;
            // Called once the saved level and list are back, so the level card shows that level;
            // it sets lives from the saved difficulty and the saved lives then overwrite them.
            ResetearAntesDeJugar();
            // Points and lives come from the save, replacing the lives that ResetearAntesDeJugar
            // set from difficulty.
            jugador.PuntosObtenidosEnJuego = dBase.save_ultimoPuntosAcumulados;
            jugador.NumeroVidasPlayers = dBase.save_ultimoNumeroVidasJugador;

            // haciaJugar ends the menu block in GetBloquearPorMenuPrincipal, and the true return
            // tells the caller the game was resumed.
            accionMenuPrincipal = cAccionMenuPrincipal.haciaJugar;

            return true;
        }

        return false;
    }

    private void ResetearObjetosSeguridad() {
        //------------------> Reseteamos los players
        jugador.Reset();
        // Hides the three end overlays, so none of them carries over into the next game.
        fondoGameOver.Fading = 0;
        fondoGoodJob.Fading = 0;
        fondoFinalHistoria.Fading = 0;
    }
    //------------------> Actualizamos el icono del menu princpal (Jugar, Historias, etc...)
    private void ActualizarAvatarMenu() {
        // The avatar follows the menu background at a fixed offset from its position.
        dBase.manejadorAvatarMenu.avatarPosition2D = fondoMenuPrincipal.Position2D + new Vector2(-210, -290);  //Alineamos con iconos
        dBase.manejadorAvatarMenu.avatarScale = 200;
        // The avatar's RQG is set two above the menu's.
        dBase.manejadorAvatarMenu.RQG = fondoMenuPrincipal.RQG + 2;
    }
#endregion
}
