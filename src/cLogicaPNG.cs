/*
 * Holds the scene-wide state of the game logic and implements loading, resetting and per-frame
 * updates for meteors, the final boss, onomatopoeias, terrain, the intro logo and story screens,
 * and energy waves. Loading runs through LoadStage1, then LoadStage2, which calls Load and
 * LoadList; LoadList calls every loader in a fixed order that later steps depend on. Meteors keep
 * three parallel lists indexed together: the sprite, its path spline and its speed.
 * UpdateLogosJuego is a per-frame state machine that runs while mostrarLogosJuego is true and ends
 * by unloading the intro content manager. Most other subsystems sit behind a manager object with a
 * load, reset and update method.
 */
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

public partial class cLogicaPNG {
    /////////////////// Variables de escena en general
    const int NUM_METEORITOS = 22;
    const int NUM_ITEMS = 22;

    const int MAX_FANTASMAS_DEFINIDOS = 45;
    const int RADIO_EXPLOSION_FANTASMA = 600;

    // meteoritos
    bool meteoritosActivados;
    /// <summary>
    /// Scratch values for the meteor being processed; each call to CrearSplineNuevoMeteorito or
    /// each loop step in UpdateMeteoritos overwrites them, so they only describe the last meteor
    /// handled.
    /// </summary>
    float posicionXMeteoritoActual;
    Vector2 posicionInicialMeteoritoActual;
    Vector2 posicionFinalMeteoritoActual;
    Vector2 posicionRealMeteoritoActual;

    // Jefe Final
    cJefeFinal JefeFinal;

    /////////////////////

    bool allLoaded = false;
	
	// onomatopeyas externas
	cManejadorOnomatopeyas manejadorOnomatopeyas;	

    // terreno
    cTerrain2D terreno;

    // logos del juego
    cBasic2DObject fondoLogo1;
    cBasic2DObject fondoLogo2;
    cBasic2DObject fondoCargando;
    cBasic2DObject fondoOscuro;
    cBasic2DObject fondoPedirStart;
    cBasic2DObject fondoHistoria1;
    cBasic2DObject fondoHistoria2;
    cBasic2DObject fondoHistoria3;
    cBasic2DObject fondoHistoria4;
    cBasic2DObject fondoHistoria5;
    cBasic2DObject fondoHistoria6;
    cBasic2DObject fondoOscurecedorHistoria;

    /// <summary>
    /// The intro screens are driven by this timer together with estadosLogosJuego; each logo step
    /// reloads the timer from tiempoLogosEnPantalla and waits for it to reach zero.
    /// </summary>
    cTimer temporizadorLogosEnPantalla;
    float tiempoLogosEnPantalla;
    bool mostrarLogosJuego;
    bool quitarFondosLogosDeMemoria;
    cEstadosLogosJuego estadosLogosJuego;

    // Manejador de ondas de energia del jefe final
    cManejadorOndasEnergia manejadorOndasEnergia;

    // Estado logico de todo el modulo
    cLogicState logicState;

    /// <summary>
    /// Shared base object that supplies the randomizer, input, content managers, loading text and
    /// cross-thread flags used throughout this class.
    /// </summary>
    cBase dBase;

    SceneNode dMainNode;

    cFPSCounterManager FPSCounter;

    bool sectorPruebas = false;

    bool sectoresDemoYaCargados;

    bool realizadaCargaDeTodosLosNiveles;

    // temporizadores de listas
    cTimer temporizadorPartidaRestante;

    // info de fantasmas
    int numeroFantasmasVivos;

    // info de nivel
    int nivelJuego;  // El nivel de juego (no de partida). El juego empieza en el 0, no en el 1. Como si el indice fuera 0 (luego se le suma 1 para el jugador).
    bool todosLosPlayerActivosSinVidas;
    bool todosLosPlayersMuertos;
    bool pasarDeNivel;
    cTimer temporizadorAntesDePasarASiguientePartida;

    // Temporizador antes de resucitar
    cTimer temporizadorAntesDeResurrecion;

    // temporizador para que no se play los sonidos seguidos
    cTimer temporizadorAntesDePlaySonidos;

    // sonido de game over
    cSound sonido_gameOver;

    // sonido de buen trabajo
    cSound sonido_GoodJob;

    // Explosiones y combos
    cPlayer targetActualFantasma;
    int contFantasmasActual;
    cTimer temporizadorCombos;
    int diferenciaFantasmas;

    //////////////////////
    Vector2 escalaPorDefectoMarcadorTiempoRestantePartida;
    cSpline splineLatidoMarcadorTiempoRestantePartida;
    cCypher2D marcadorTiempoRestantePartida;
    cCypher2D marcadorNumeroFantasmasVivos;
    cCypher2D marcadorNivelJuego;

    cBasic2DObject fondoRadar;
    cBasic2DObject fondoPasarTutorial;
    cBasic2DObject fondoPressStartToPause;

    cBasic2DObject fondoHudPrincipal;
    cBasic2DObject fondoMaquinaRayos;
    cBasic2DObject fondoPortalPersonajes;
    cBasic2DObject fondoMaquinaDestruccionRojos;
    cBasic2DObject fondoPedirRanking;
    cBasic2DObject fondoRanking;

    cHud hudJugador;

    float fadingHud;

    cSpline splineCameraPosition;
    cSpline splineCameraOffset;
    cSpline splineCameraConvulsion;
    cTimer temporizadorActualizacionCamara;
    cCamera cameraPlayer;
    float velocidadSeguimientoCamera;
    Vector3 actualCameraPosition;
    Vector3 actualCameraOffset;
    Vector3 actualCameraConvulsion;
    float inclinacionForzadaPorJugador;
    cPlayer jugador;
    cMovable3D movableTargetActual;
    Vector2 escalaPlayers;

    cManejadorNubesToxicas manejadorNubesToxicas;

    cTimer temporizadorTransicionEntreNiveles;
    cBasic2DObject fondoTransicionEntreNiveles;
    cBasic2DObject fondoExplicacionNivel;
    cCypher2D indicadorNivelActual;
    cCypher2D indicadorSectorActual;

    bool ordenarResetearTodo;

    // Fondos varios no menu principal
    cTimer temporizadorEntreSeleccionesMenu;
    cFondo2D fondoMenuPrincipal;
    cFondo2D fondoDificultad;
    cFondo2D fondoBackToGame;
    cFondo2D fondoPurchase;
    int indiceTexturaFondoPause;
    cBasic2DObject fondoPause;
    cBasic2DObject fondoHighscores;
    cBasic2DObject fondoNoHayControlador;
    cBasic2DObject fondoGameOver;
    cBasic2DObject fondoFinalHistoria;
    cBasic2DObject fondoGoodJob;
    int indiceModoParaHighscores;

    // Fondos del menu principal
    cFondo2D fondoLockedInDemo;
    cTimer temporizadorLockedInDemo;
    cAccionMenuPrincipal accionMenuPrincipal;

    // Sonido para el menu
    cSound sonido_cambioSeleccion;
    cSound sonidoMenuPrincipal;
    cTimer temporizadorDemo;
 
    cTimer temporizadorEresUnGuest;
    cFondo2D fondoEresUnGuest;
	
    // Método para cargar los meteoritos
    private void LoadMeteoritos() {
        dBase.LoadingText = "Meteoritos";
        System.Console.WriteLine("-> Loading meteoritos");

        // Assumes the three meteor lists start empty, because element i is read right after each
        // Add.
        for (int i = 0; i < NUM_METEORITOS; i++) {
            float escalaMeteorito = dBase.Randomizer.GetRandomFloat(2f, 4f);
            meteoritoList.Add(new cAnimation2D(dBase, dMainNode, "Otras/planoNormal", "_PNG/Meteorito/meteorito", new animLimits(0, 11, dBase.Randomizer.GetRandomInt(15, 30)), cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(256 * escalaMeteorito, 1024 * escalaMeteorito), cGenericMovable.MAX_RQG + i, false));
            meteoritoList[i].CameraDependantForDrawing = true;

            meteoritoSplineList.Add(new cSpline(dBase));
            // The two points at POSICIONATOMARPORCULO2D only fill the spline until
            // CrearSplineNuevoMeteorito replaces them with a real path.
            meteoritoSplineList[i].AddPoint2D(cGenericMovable.POSICIONATOMARPORCULO2D, false);
            meteoritoSplineList[i].AddPoint2D(cGenericMovable.POSICIONATOMARPORCULO2D, true);

            meteoritoVelocidadList.Add(dBase.Randomizer.GetRandomFloat(0.01f, 1f));
        }

        // ResetMeteoritos(true) reads the current level definition, so
        // listaDefinicionNivelesActual must already have an entry at nivelJuego when this runs.
        ResetMeteoritos(true);
        System.Console.WriteLine("-> OK");
    }

    // Método para resetear los meteoritos
    private void ResetMeteoritos(bool recolocarlosSiCorresponde) {
        for (int i = 0; i < meteoritoList.Count; i++) {
            // Every meteor is parked at POSICIONATOMARPORCULO2D first, whatever the level type.
            meteoritoList[i].Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
        }

        // With false, the meteors are only parked and meteoritosActivados keeps its previous
        // value.
        if (recolocarlosSiCorresponde) {
            // Meteors only fall in meteor levels. In every other level type
            // UpdateMeteoritos does nothing.
            if (listaDefinicionNivelesActual[nivelJuego].defNivel.tipoNivel == cDefinicionNivel.cTipoNivel.Meteoritos) {
                meteoritosActivados = true;
            }
            else {
                meteoritosActivados = false;
            }

            if (meteoritosActivados) {
                for (int i = 0; i < meteoritoList.Count; i++) {
                    CrearSplineNuevoMeteorito(i);
                }
            }
        }

    }

    // Método para crear un nuevo spline en un meteorito
    private void CrearSplineNuevoMeteorito(int i) {
        // Fading goes back to 1 so that UpdateMeteoritos can spawn the impact explosion once, when
        // the new path ends.
        meteoritoList[i].Fading = 1f;

        meteoritoVelocidadList[i] = dBase.Randomizer.GetRandomFloat(0.01f, 1f);

        // X is drawn from [-2048, 6144], and the path is vertical: it starts at 3000 plus up to
        // 12000 and ends at 3000 minus up to 12000. For example, draws of 4096, 5000 and 2000 give
        // a path from (2048, 8000) to (2048, 1000); if both Y draws are 0, start and end meet at Y
        // 3000.
        posicionXMeteoritoActual = -2048 + dBase.Randomizer.GetRandomFloat(0f, 8192f);
        posicionInicialMeteoritoActual = new Vector2(posicionXMeteoritoActual, 3000 + dBase.Randomizer.GetRandomInt(0, 12000));
        posicionFinalMeteoritoActual = new Vector2(posicionXMeteoritoActual, 3000 - dBase.Randomizer.GetRandomInt(0, 12000));

        // Clear drops the old points and Restart resets progress, so the spline holds only the two
        // new points and begins again at the start point.
        meteoritoSplineList[i].Clear();
        meteoritoSplineList[i].Restart();
        meteoritoSplineList[i].AddPoint2D(posicionInicialMeteoritoActual, false);
        meteoritoSplineList[i].AddPoint2D(posicionFinalMeteoritoActual, true);
    }

    // Método que actualiza los meteoritos
    private void UpdateMeteoritos() {
        if (meteoritosActivados) {
            for (int i = 0; i < meteoritoList.Count; i++) {
                // The impact point is Position2D plus (0, 100 - height/2), near the bottom end of
                // the sprite. With scale 3 the height is 3072, so the offset is -1436 in Y. It
                // uses the position written in the previous frame, before the spline advances.
                posicionRealMeteoritoActual = meteoritoList[i].Position2D - new Vector2(0f, -100f + (meteoritoList[i].Scale2D.Y / 2));
                meteoritoSplineList[i].UpdateUntilEnd(meteoritoVelocidadList[i]);
                
                // A hit needs the player's change timer at zero and a distance under 300. Setting
                // the timer to 1 blocks further hits until it runs down again. The bounce pushes
                // the player away from the impact point.
                if (jugador.TemporizadorEntreCambios.GetZero() && Vector2.Distance(jugador.Position2D, posicionRealMeteoritoActual) < 300f) {   
                    jugador.TemporizadorEntreCambios.ActualTime = 1;
                    jugador.ActivarRebote(Vector2.Normalize(jugador.Position2D - posicionRealMeteoritoActual));
                    // Integer division: difficulty value 2 costs 5 life and value 3 costs 3.
                    jugador.PorcentajeVida -= (10 / (int) nivelDificultadActual);
                }

                // Once the path ends, the explosion wave spawns only while Fading is still exactly
                // 1, so it fires on the first end frame only. After that the meteor fades by 0.5
                // per call.
                if (meteoritoSplineList[i].EndState) {

                    if (meteoritoList[i].Fading == 1f) {
                        manejadorOndasEnergia.NuevaOndaEnergia(posicionRealMeteoritoActual, "explosionNuclear", true, true);
                    }

                    meteoritoList[i].DecrementarFading(0.5f);

                    // Ghosts are killed only when the fade is complete, not at the moment of
                    // impact. Any ghost not already dead within 300 of the impact point dies, and
                    // the meteor then gets a new random path and speed.
                    if (meteoritoList[i].Fading <= 0f) {

                        for (int f = 0; f < fantasmaList.Count; f++) {
                            if (!fantasmaList[f].EsTipoFantasmaMuerto && Vector2.Distance(fantasmaList[f].Position2D, posicionRealMeteoritoActual) < 300f) {
                                fantasmaList[f].Matar();
                            }
                        }

                        CrearSplineNuevoMeteorito(i);
                    }
                }

                // The sprite is moved to the spline point after the spline update, and the next
                // frame's impact point is taken from this position.
                meteoritoList[i].Position2D = meteoritoSplineList[i].GetActualPoint2D();
                meteoritoList[i].Play();
                meteoritoList[i].Update();
            }
        }
    }

    // Método para cargar el jefe final
    private void LoadJefeFinal() {
        // Builds the boss once; ResetJefeFinal reconfigures it from the current level definition,
        // and UpdateJefeFinal runs its behaviour against the player each frame.
        dBase.LoadingText = "JefeFianl";
        System.Console.WriteLine("-> Loading JefeFinal");
        JefeFinal = new cJefeFinal(dBase, dMainNode);
        System.Console.WriteLine("-> OK");
    }

    // Método para recargar el JefeFinal
    private void ResetJefeFinal() {
        JefeFinal.Reset(listaDefinicionNivelesActual[nivelJuego]);
    }

    // Método que actualiza el jefe final
    private void UpdateJefeFinal() {
        JefeFinal.UpdateIA(jugador);
    }

    // Método para cargar la todas las texturas y modelos juntas
    private void LoadList() {
        // Order matters: LoadOndasEnergia receives JefeFinal, so LoadJefeFinal must run first.
        // LoadTerrain and LoadMeteoritos read listaDefinicionNivelesActual at nivelJuego, so they
        // come after DefinirNiveles.
        CargandoParticulas();
        CargandoFantasmas();
        CargandoEscena();
        DefinirNiveles();
        LoadJefeFinal();
        LoadOndasEnergia();
        LoadOnomatopeyas();
        LoadNubesToxicas();

        LoadTerrain();
        LoadPlayers();
        LoadCamera();
        LoadMenuPrincipal();
        LoadTransicionEntreNiveles();
        
        LoadPartida();
        LoadFantasmas();

        LoadItems();
        LoadNoche();
        LoadMeteoritos();
        LoadHud();
    }

    // Método que indica si un Thread está vivo
    private bool IsAlive(Thread t) {
        // Thread.Join(0) returns at once, with true if the thread has ended, so its negation means
        // the thread is still running. Join throws if the thread was never started.
        return !t.Join(0);
    }

    // Métodos para cargar por stages
    private void LoadStage1() {

        // Stage 1 does no loading; it only moves the state on, so the real load happens on the
        // next call in stage 2.
        logicState = cLogicState.loadingStage2;
    }

    private void LoadStage2() {
        // Load runs synchronously and always sets allLoaded, so the state moves to toUpdating in
        // this same call.
        Load();
        
        if (allLoaded) {
            logicState = cLogicState.toUpdating;
        }
    }

    // Método que carga todo del typo cargar
    private bool Load() {
        LoadList();
        allLoaded = true;
        return allLoaded;
    }
	
	// Método que carga las onomatopeyas
	public void LoadOnomatopeyas() {
        dBase.LoadingText = "Onomatopeyas";
		// The onomatopoeia manager is built here, cleared by ResetOnomatopeyas and advanced once
		// per frame by UpdateOnomatopeyas.
		manejadorOnomatopeyas = new cManejadorOnomatopeyas(dBase, dMainNode);
	}
	
	// Método que resetea las onomatopeyas
	public void ResetOnomatopeyas() {
		manejadorOnomatopeyas.Reset();
	}
	
	// Método que actualiza las onomatopeyas
	public void UpdateOnomatopeyas() {
		manejadorOnomatopeyas.UpdateIA();
	}

    // Método para cargar el terreno
    private void LoadTerrain() {
        dBase.LoadingText = "Terrain";
        // The terrain is centred at (512, -384), the same centre used by the full-screen
        // backgrounds, and spans 8096 by 8096. It is then reset right away with the current
        // level's definition.
        terreno = new cTerrain2D(dBase, dMainNode, listaDefinicionNivelesActual[nivelJuego], new Vector2(512, -384), new Vector2(8096, 8096), 1, false);
        ResetTerrain();
    }

    // Método para resetear el terreno
    private void ResetTerrain() {
        terreno.Reset(listaDefinicionNivelesActual[nivelJuego]);
    }

    // Método que actualiza el terrain
    private void UpdateThreadedTerrain(cPlayer jugador) {
        // TerrainThreadFinished is false for the whole time the terrain update runs and true once
        // it returns, so other code can check whether it is done. If UpdateIA throws, the flag
        // stays false.
        dBase.TerrainThreadFinished = false;
        terreno.UpdateIA(jugador);
        dBase.TerrainThreadFinished = true;
    }

    // Método que actualiza el terreno
    public void UpdateTerrain() {
        UpdateThreadedTerrain(jugador);
    }

    // Método para cargar los logos
    public void LoadLogosJuego() {
        // quitarFondosLogosDeMemoria copies the logo flag, so both start true.
        mostrarLogosJuego = true;
        quitarFondosLogosDeMemoria = mostrarLogosJuego;

        temporizadorLogosEnPantalla = new cTimer(dBase);
        temporizadorLogosEnPantalla.ActualTime = tiempoLogosEnPantalla;
        estadosLogosJuego = cEstadosLogosJuego.mostrandoLogo1;

        // fondoOscuro is created before the switch to the Intros content manager, unlike the logo,
        // story and loading screens below it.
        fondoOscuro = new cBasic2DObject(dBase, "fondoOscurecedorLogos", new Vector2(512f, -384f), new Vector2(1024f, 768f), cGenericMovable.MAX_RQG - 10, true);

        tiempoLogosEnPantalla = 0f;

        // The screens built between here and the switch back are created while the Intros manager
        // is active. The terminando state unloads that manager once the intro is over.
        dBase.ActiveContentManager = (int)cBase.cContentManagersIndex.Intros;

        fondoLogo1 = new cBasic2DObject(dBase, "png_intro1", new Vector2(512f, -384f), new Vector2(1024f, 768f), cGenericMovable.MAX_RQG - 12, true);
        fondoLogo2 = new cBasic2DObject(dBase, "png_intro2", new Vector2(512f, -384f), new Vector2(1024f, 768f), cGenericMovable.MAX_RQG - 13, true);

        fondoPedirStart = new cBasic2DObject(dBase, "_PNG/fondoPressStart", new Vector2(512f, -384f), new Vector2(1024f, 768f), cGenericMovable.MAX_RQG - 14, false);

        fondoHistoria1 = new cBasic2DObject(dBase, "_PNG/Historia/historia1", new Vector2(512f, -384f), new Vector2(1024f, 768f), cGenericMovable.MAX_RQG - 15, false);
        fondoHistoria2 = new cBasic2DObject(dBase, "_PNG/Historia/historia2", new Vector2(512f, -384f), new Vector2(1024f, 768f), cGenericMovable.MAX_RQG - 16, false);
        fondoHistoria3 = new cBasic2DObject(dBase, "_PNG/Historia/historia3", new Vector2(512f, -384f), new Vector2(1024f, 768f), cGenericMovable.MAX_RQG - 17, false);
        fondoHistoria4 = new cBasic2DObject(dBase, "_PNG/Historia/historia4", new Vector2(512f, -384f), new Vector2(1024f, 768f), cGenericMovable.MAX_RQG - 18, false);
        fondoHistoria5 = new cBasic2DObject(dBase, "_PNG/Historia/historia5", new Vector2(512f, -384f), new Vector2(1024f, 768f), cGenericMovable.MAX_RQG - 19, false);
        fondoHistoria6 = new cBasic2DObject(dBase, "_PNG/Historia/historia6", new Vector2(512f, -384f), new Vector2(1024f, 768f), cGenericMovable.MAX_RQG - 20, false);

        fondoOscurecedorHistoria = new cBasic2DObject(dBase, "fondoOscurecedorLogos", new Vector2(512f, -384f), new Vector2(1024f, 768f), cGenericMovable.MAX_RQG - 21, true);

        // The loading screen starts with the texture "negro"; the oscureciendoHacia1 state
        // switches it to "fondoCargando_a".
        fondoCargando = new cBasic2DObject(dBase, "negro", new Vector2(512f, -384f), new Vector2(1024f, 768f), cGenericMovable.MAX_RQG - 22, true);
        
        dBase.ActiveContentManager = (int)cBase.cContentManagersIndex.Juego;

        // With the logos off, every intro screen is hidden at once and the textures that the state
        // machine would otherwise load step by step are loaded here in one go.
        if (mostrarLogosJuego == false) {
            fondoLogo1.Fading = 0f;
            fondoLogo2.Fading = 0f;
            fondoCargando.Fading = 0f;
            fondoOscuro.Fading = 0f;

            OcultarHistorias();
            CargarPlayerTextures1();
            CargarPlayerTextures2();
            CargandoExplicaciones();
            CargandoFuentesYHud();
            CargandoItems();
        }
    }

    public bool MostrarLogosJuego {
        get {
            return mostrarLogosJuego;
        }
    }

    /// <summary>
    /// Fades the loading screen by 1 per call and returns true once it is fully transparent, so a
    /// caller can poll it every frame.
    /// </summary>
    public bool QuitarFondoCargando() {
        fondoCargando.DecrementarFading(1.0f);

        return fondoCargando.Fading <= 0f;
    }

    /// <summary>
    /// Makes the press-start screen, all six story screens and their darkening overlay invisible.
    /// </summary>
    public void OcultarHistorias() {
        fondoOscurecedorHistoria.Fading = 0f;
        fondoPedirStart.Fading = 0f;

        fondoHistoria1.Fading = 0f;
        fondoHistoria2.Fading = 0f;
        fondoHistoria3.Fading = 0f;
        fondoHistoria4.Fading = 0f;
        fondoHistoria5.Fading = 0f;
        fondoHistoria6.Fading = 0f;
    }

    // Método para actualizar los logos del juego
    public void UpdateLogosJuego() {

        // The sequence is: logo 1, darken, logo 2, darken, wait for Start, story screens, loading
        // screen, then unload. Texture loading is split across the logo steps: player textures and
        // explanations after logo 1, fonts, HUD and items after logo 2.
        if (mostrarLogosJuego) {
            switch (estadosLogosJuego) {
                case cEstadosLogosJuego.mostrandoLogo1:
                    // The overlay starts to fade only after the display timer reaches zero; once
                    // it is gone, the next assets load and the state moves on.
                    if (temporizadorLogosEnPantalla.GetZero()) {
                        fondoOscuro.DecrementarFading(1f);
                    }
                    if (fondoOscuro.Fading <= 0f) {
                        CargarPlayerTextures1();
                        CargarPlayerTextures2();
                        CargandoExplicaciones();
                        estadosLogosJuego = cEstadosLogosJuego.oscureciendoHacia1;
                    }
                    break;
                case cEstadosLogosJuego.oscureciendoHacia1:
                    // The overlay fades back in; at full opacity logo 1 is hidden, the timer
                    // restarts and logo 2 begins.
                    fondoOscuro.IncrementarFading(1f);
                    if (fondoOscuro.Fading >= 1f) {
                        fondoCargando.TextureName = "fondoCargando_a";
                        fondoLogo1.Fading = 0f;
                        temporizadorLogosEnPantalla.ActualTime = tiempoLogosEnPantalla;
                        estadosLogosJuego = cEstadosLogosJuego.mostrandoLogo2;
                    }
                    break;
                case cEstadosLogosJuego.mostrandoLogo2:
                    if (temporizadorLogosEnPantalla.GetZero()) {
                        fondoOscuro.DecrementarFading(1f);
                    }
                    if (fondoOscuro.Fading <= 0f) {
                        CargandoFuentesYHud();
                        CargandoItems();
                        estadosLogosJuego = cEstadosLogosJuego.oscureciendoHacia2;
                    }
                    break;
                case cEstadosLogosJuego.oscureciendoHacia2:
                    fondoOscuro.IncrementarFading(1f);
                    if (fondoOscuro.Fading >= 1f) {
                        fondoLogo2.Fading = 0f;
                        temporizadorLogosEnPantalla.ActualTime = tiempoLogosEnPantalla;
                        estadosLogosJuego = cEstadosLogosJuego.pidiendoStart;
                    }
                    break;
                case cEstadosLogosJuego.pidiendoStart:
                    // Start is polled only after the overlay has faded out completely.
                    fondoOscuro.DecrementarFading(1f);
                    if (fondoOscuro.Fading <= 0f) {
                        // All four pads are polled in index order. The first pad with Start
                        // pressed becomes the active player and requests storage activation.
                        // Setting i to 99999 ends the loop, so a lower index wins if several pads
                        // press Start at once.
                        for (int i = 0; i < 4; i++) {
                            GamePadState currentGamePadState = GamePad.GetState((PlayerIndex)i);
                            if (currentGamePadState.Buttons.Start == ButtonState.Pressed) {
                                dBase.Input.IndicePlayerActual = (PlayerIndex)i;
                                System.Console.WriteLine("Mando activado: " + (PlayerIndex)i);
                                dBase.MandarOrdenDeActivacionDeStorage = true;
                                estadosLogosJuego = cEstadosLogosJuego.mostrandoHistoria1;

                                i = 99999; // Forzar salida del for
                            }
                        }
                    }
                    break;
                case cEstadosLogosJuego.mostrandoHistoria1:
                    fondoPedirStart.DecrementarFading(1f);
                    if (fondoPedirStart.Fading <= 0f) {
                        // Both buttons are checked in the same frame, and A is checked last, so it
                        // wins. Here, pressing A and B together ends in mostrandoHistoria2.
                        if (dBase.Input.GetGamepadState(false).Buttons.B == ButtonState.Pressed) {
                            temporizadorLogosEnPantalla.ActualTime = tiempoLogosEnPantalla;
                            estadosLogosJuego = cEstadosLogosJuego.haciaMostrandoCargando;
                        }

                        // A story state waits until the previous screen has faded out before it
                        // accepts input. B skips straight to the loading screen and restarts the
                        // timer; A moves to the next story state.
                        if (dBase.Input.GetGamepadState(false).Buttons.A == ButtonState.Pressed) {
                            estadosLogosJuego = cEstadosLogosJuego.mostrandoHistoria2;
                        }
                    }
                    break;
                case cEstadosLogosJuego.mostrandoHistoria2:
                    fondoHistoria1.DecrementarFading(1f);
                    if (fondoHistoria1.Fading <= 0f) {
                        if (dBase.Input.GetGamepadState(false).Buttons.B == ButtonState.Pressed) {
                            temporizadorLogosEnPantalla.ActualTime = tiempoLogosEnPantalla;
                            estadosLogosJuego = cEstadosLogosJuego.haciaMostrandoCargando;
                        }

                        if (dBase.Input.GetGamepadState(false).Buttons.A == ButtonState.Pressed) {
                            estadosLogosJuego = cEstadosLogosJuego.mostrandoHistoria3;
                        }
                    }
                    break;
                case cEstadosLogosJuego.mostrandoHistoria3:
                    fondoHistoria2.DecrementarFading(1f);
                    if (fondoHistoria2.Fading <= 0f) {
                        if (dBase.Input.GetGamepadState(false).Buttons.B == ButtonState.Pressed) {
                            temporizadorLogosEnPantalla.ActualTime = tiempoLogosEnPantalla;
                            estadosLogosJuego = cEstadosLogosJuego.haciaMostrandoCargando;
                        }

                        if (dBase.Input.GetGamepadState(false).Buttons.A == ButtonState.Pressed) {
                            estadosLogosJuego = cEstadosLogosJuego.mostrandoHistoria4;
                        }
                    }
                    break;
                // In this state both A and B restart the timer and lead to haciaMostrandoCargando.
                case cEstadosLogosJuego.mostrandoHistoria4:
                    fondoHistoria3.DecrementarFading(1f);
                    if (fondoHistoria3.Fading <= 0f) {
                        if (dBase.Input.GetGamepadState(false).Buttons.B == ButtonState.Pressed) {
                            temporizadorLogosEnPantalla.ActualTime = tiempoLogosEnPantalla;
                            estadosLogosJuego = cEstadosLogosJuego.haciaMostrandoCargando;
                        }

                        if (dBase.Input.GetGamepadState(false).Buttons.A == ButtonState.Pressed) {
                            temporizadorLogosEnPantalla.ActualTime = tiempoLogosEnPantalla;
                            estadosLogosJuego = cEstadosLogosJuego.haciaMostrandoCargando;
                        }
                    }
                    break;
                case cEstadosLogosJuego.mostrandoHistoria5:
                    fondoHistoria4.DecrementarFading(1f);
                    if (fondoHistoria4.Fading <= 0f) {
                        if (dBase.Input.GetGamepadState(false).Buttons.B == ButtonState.Pressed) {
                            temporizadorLogosEnPantalla.ActualTime = tiempoLogosEnPantalla;
                            estadosLogosJuego = cEstadosLogosJuego.haciaMostrandoCargando;
                        }

                        if (dBase.Input.GetGamepadState(false).Buttons.A == ButtonState.Pressed) {
                            estadosLogosJuego = cEstadosLogosJuego.mostrandoHistoria6;
                        }
                    }
                    break;
                case cEstadosLogosJuego.mostrandoHistoria6:
                    fondoHistoria5.DecrementarFading(1f);
                    if (fondoHistoria5.Fading <= 0f) {
                        if (dBase.Input.GetGamepadState(false).Buttons.B == ButtonState.Pressed) {
                            temporizadorLogosEnPantalla.ActualTime = tiempoLogosEnPantalla;
                            estadosLogosJuego = cEstadosLogosJuego.haciaMostrandoCargando;
                        }

                        if (dBase.Input.GetGamepadState(false).Buttons.A == ButtonState.Pressed) {
                            temporizadorLogosEnPantalla.ActualTime = tiempoLogosEnPantalla;
                            estadosLogosJuego = cEstadosLogosJuego.haciaMostrandoCargando;
                        }
                    }
                    break;
                case cEstadosLogosJuego.haciaMostrandoCargando:
                    // All story screens are set to invisible first, so the check below passes and
                    // only the darkening overlay still has to fade out before the loading screen
                    // state begins.
                    fondoPedirStart.Fading = 0f;

                    fondoHistoria1.Fading = 0f;
                    fondoHistoria2.Fading = 0f;
                    fondoHistoria3.Fading = 0f;
                    fondoHistoria4.Fading = 0f;
                    fondoHistoria5.Fading = 0f;
                    fondoHistoria6.Fading = 0f;

                    if (fondoPedirStart.Fading <= 0f && fondoHistoria1.Fading <= 0f && fondoHistoria2.Fading <= 0f && fondoHistoria3.Fading <= 0f && fondoHistoria4.Fading <= 0f && fondoHistoria5.Fading <= 0f && fondoHistoria6.Fading <= 0f) {
                        fondoOscurecedorHistoria.DecrementarFading(1f);
                        if (fondoOscurecedorHistoria.Fading <= 0f) {
                            estadosLogosJuego = cEstadosLogosJuego.mostrandoCargando;
                        }
                    } 
                    break;
                case cEstadosLogosJuego.mostrandoCargando:
                    // Waits for the timer that was restarted when the story was left, then fades
                    // fondoOscuro. When it is gone, the sequence moves to terminando.
                    if (temporizadorLogosEnPantalla.GetZero()) {
                        fondoOscuro.DecrementarFading(1f);
                    }
                    if (fondoOscuro.Fading <= 0f) {
                        estadosLogosJuego = cEstadosLogosJuego.terminando;
                    }
                    break;
                case cEstadosLogosJuego.terminando:
                    // Unloading has to happen with the Intros manager active; the Juego manager is
                    // restored right after so later loads go to the game manager.
                    dBase.ActiveContentManager = (int)cBase.cContentManagersIndex.Intros;
                    dBase.ContentManager.Unload();
                    dBase.ActiveContentManager = (int)cBase.cContentManagersIndex.Juego;
                    // Clearing this flag stops the state machine on the next call, and the
                    // MostrarLogosJuego property then reports false.
                    mostrarLogosJuego = false;
                    break;
            }
            // The timer ticks once per call in every state, including states that do not read it.
            temporizadorLogosEnPantalla.Update();
        }
    }

    // Método para cargar el gestor de ondas de energia
    public void LoadOndasEnergia() {
        dBase.LoadingText = "Ondas Energia";
        System.Console.WriteLine("-> Loading ondas energia");
        // The energy wave manager is given the final boss, so LoadJefeFinal must have run first.
        manejadorOndasEnergia = new cManejadorOndasEnergia(dBase, dMainNode, JefeFinal);
        System.Console.WriteLine("-> OK");
    }

    // Método para recargar el gestor de ondas de energia
    public void ResetOndasEnergia() {
        manejadorOndasEnergia.Reset();
    }

    // Método que actualiza el manejador de ondas de energia
    public void UpdateOndasEnergia() {

        // While convulsion is active, the camera shake spline restarts every time it finishes, so
        // the shake loops until the flag clears.
        if (manejadorOndasEnergia.ConvulsionActivada) {
            if (splineCameraConvulsion.EndState) {
                splineCameraConvulsion.Restart();
            }
        }

        if (manejadorOndasEnergia.IluminacionActivada) {
            // While lighting is active, the HUD light is forced on each frame with the values 0
            // and 0.25.
            hudJugador.ForzarLuz(true, 0f, 0.25f);
        }

        // The flags above are read before UpdateIA, so they reflect the manager's state from its
        // previous update.
        manejadorOndasEnergia.UpdateIA();
    }
}
