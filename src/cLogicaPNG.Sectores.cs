/*
 * Builds the game-logic object. The constructor connects it to the shared base, fixes the aspect
 * ratio and creates an inactive FPS counter. It then pulls named frames from two sprite sheets and
 * releases each sheet's texture. The class also declares the per-session lists and flags that the
 * rest of the class works with. Two loaders append cDefinicionNivel entries to a story list and a
 * survivor list. CargarSectoresDemo adds a small set and marks the demo as loaded, and
 * CargarSectoresFinales appends the rest only outside trial mode, only once, and only after the
 * demo stage. Because both stages append, an entry's position depends on that call order and on
 * the sector1 to sector7 flags.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SpriteSheetRuntime;
using Microsoft.Xna.Framework.GamerServices;

public partial class cLogicaPNG
{
    #region CONSTRUCTOR
    /// <summary>
    /// Order matters in this constructor. The scene root, the FPS counter and both content loads
    /// all go through dBase, so it is stored before any of them. Each sprite sheet is loaded, its
    /// frames are registered by name, and only then is its texture disposed. Every
    /// LoadTextureInDictionary call for a sheet must stay above that sheet's Dispose.
    /// </summary>
    public cLogicaPNG(cBase baseVariable)
    {
        // The banner lines go only to the console; nothing in the class reads them back.
        Console.WriteLine("-> ------------------------------------");
        Console.WriteLine("-> ------------------------------------");
        Console.WriteLine("-> --ECTOPLASMIC WARS--");
        Console.WriteLine("-> ------------------------------------");
        Console.WriteLine("-> ------------------------------------");

        // Must be assigned before anything else, because every later statement in this constructor
        // reads dBase.
        dBase = baseVariable;

        // Forces a fixed width-to-height ratio instead of one taken from the window. 1.7777778 is
        // 16 divided by 9 at float precision, so a 1280 by 720 target matches it exactly (1280 /
        // 720 = 1.777…).
        dBase.ManualAspectRatioActive = true;
        dBase.ManualAspectRatioValue = 1.7777778f;

        // Reads the root node of the 3D scene manager once, at construction. dMainNode keeps that
        // node, so if the scene manager were later given a different root, this field would still
        // hold the old one.
        dMainNode = dBase.SceneManager3D.RootNode;

        // The counter is built with the base and a name and then switched off on the next line. It
        // stays inactive until something sets Active back to true.
        FPSCounter = new cFPSCounterManager(dBase, "FPSCounter");
        FPSCounter.Active = false;

        //----FONDOS DE CARGA------------------
        Console.WriteLine("-> Loading FONDOS DE CARGA");
        // Loads the sheet at asset path SpriteSheet/fondosDeCarga through the base's content
        // manager. The three frames named below are registered from it with identical extra
        // arguments.
        SpriteSheet spriteSheetFondosDeCarga = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/fondosDeCarga");
        // Every registration in this constructor passes animLimits2D(-1, -1) and two zeros; only
        // the sheet and the frame name change. A new frame from either sheet follows the same
        // pattern, placed above that sheet's Dispose.
        LoadTextureInDictionary(spriteSheetFondosDeCarga, "png_intro1", new animLimits2D(-1, -1), 0, 0);
        LoadTextureInDictionary(spriteSheetFondosDeCarga, "png_intro2", new animLimits2D(-1, -1), 0, 0);
        LoadTextureInDictionary(spriteSheetFondosDeCarga, "fondoCargando_a", new animLimits2D(-1, -1), 0, 0);
        // Comes after all three calls that take this sheet, so any new frame from this sheet must
        // be registered before this line.
        spriteSheetFondosDeCarga.Texture.Dispose();

        Console.WriteLine("-> Loading Otras");
        // The second sheet follows the same sequence: load, register seven frames by name, then
        // dispose its texture two lines below the last registration.
        SpriteSheet SpriteSheetOtras = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/otras");
        LoadTextureInDictionary(SpriteSheetOtras, "blanco", new animLimits2D(-1, -1), 0, 0);
        LoadTextureInDictionary(SpriteSheetOtras, "default_texture", new animLimits2D(-1, -1), 0, 0);
        LoadTextureInDictionary(SpriteSheetOtras, "invisible", new animLimits2D(-1, -1), 0, 0);
        LoadTextureInDictionary(SpriteSheetOtras, "negro", new animLimits2D(-1, -1), 0, 0);
        LoadTextureInDictionary(SpriteSheetOtras, "rojo_a", new animLimits2D(-1, -1), 0, 0);
        LoadTextureInDictionary(SpriteSheetOtras, "muestraDireccion", new animLimits2D(-1, -1), 0, 0);
        LoadTextureInDictionary(SpriteSheetOtras, "fondoOscurecedorLogos", new animLimits2D(-1, -1), 0, 0);
        //Cuando termino cierro la SpriteSheet (libero las texturas) pero una copia ya esta guardada en esta clase
        SpriteSheetOtras.Texture.Dispose();
        // Reached only if both loads and all ten registrations completed. An exception from Load
        // or from a registration leaves the constructor before this line, so the message never
        // prints in that case.
        Console.WriteLine("-> OK");

    }
    #endregion

    #region DECLARACION VARIABLES GLOBALES

    #region METEORITOS (MAINMENU)
    /// <summary>
    /// The three meteorito lists start empty, and nothing in this file adds to them.
    /// </summary>
    List<cAnimation2D> meteoritoList = new List<cAnimation2D>();
    List<cSpline> meteoritoSplineList = new List<cSpline>();
    List<float> meteoritoVelocidadList = new List<float>();
    #endregion

    /// <summary>
    /// These three lists also start empty; neither the constructor nor the loaders in this file
    /// fill them.
    /// </summary>
    List<Texture2D> listaTexturasFondoDificultad = new List<Texture2D>();
    List<Texture2D> listaTexturasFondoPause = new List<Texture2D>();
    List<cSound> listaSonidosEscenario = new List<cSound>();

    #region MAIN MENU
    #endregion

    #region cDefinicionNivel
    #region Definicion sectores
    /// <summary>
    /// Target of the story-mode loaders. CargarSectoresDemo adds up to ten entries and
    /// CargarSectoresFinales up to forty more, in sector order. With every sector flag true, the
    /// list ends with fifty entries at indices 0 to 49: sector 1 at 0–7, sector 2 at 8–14, sector 3
    /// at 15–21, sector 4 at 22–28, sector 5 at 29–35, sector 6 at 36–42 and sector 7 at 43–49.
    /// </summary>
    List<cDefinicionNivel> listaDefinicionNivelesStoryMode = new List<cDefinicionNivel>();
    /// <summary>
    /// Survivor entries do not depend on the sector flags. The demo stage adds one at index 0 and
    /// the final stage adds five at indices 1 to 5, giving six once both have run.
    /// </summary>
    List<cDefinicionNivel> listaDefinicionNivelesSurvivor = new List<cDefinicionNivel>();
    /// <summary>
    /// Starts empty; neither loader in this file writes to it.
    /// </summary>
    List<cDefinicionNivel> listaDefinicionNivelesActual = new List<cDefinicionNivel>();

    /// <summary>
    /// Each flag gates one sector's block in the loaders. Setting one to false drops that sector's
    /// entries and moves every later sector down by that sector's count. sector2 is tested in both
    /// loaders, so it controls both its demo pair and its five later entries.
    /// </summary>
    bool sector1 = true;
    bool sector2 = true;
    bool sector3 = true;
    bool sector4 = true;
    bool sector5 = true;
    bool sector6 = true;
    bool sector7 = true;
    #endregion
    /// <summary>
    /// Starts empty; nothing in this file adds items.
    /// </summary>
    List<cItem2D> itemList = new List<cItem2D>();

    #region nivelesDificultad
    /// <summary>
    /// Starts at d_muyFacil; nothing in this file changes it.
    /// </summary>
    cNivelesDificultad nivelDificultadActual = cNivelesDificultad.d_muyFacil;
    #endregion
    #endregion

    #region Control zombies a revivir con poder
    List<int> listaUltimoTipoZombieParaResurrecion = new List<int>();
    #endregion

    #region FANTASMAS
    List<cFantasma2D> fantasmaList = new List<cFantasma2D>();
    int numeroFantasmasVivosAntesDeUltimaLectura = 999999;
    
    #region mini fantasmas
    List<cBasic2DObject> miniFantasmaList = new List<cBasic2DObject>();
    #endregion
    #endregion

    #region DISPAROS-ZOMBIES-FANTASMAS
    #region ZOOM CALCULOS
    #endregion
    #endregion

    #region control SCENARIO SOUND
    #endregion

    #region PANTALLA MANCHAS
    /// <summary>
    /// The four lists under this region start empty and are not touched in this file.
    /// </summary>
    List<cBasic2DObject> listaManchasPantalla = new List<cBasic2DObject>();
    List<float> listaVelocidadesDesaparicionManchasPantalla = new List<float>();
    List<cTimer> listaTemporizadoresAntesDeQuitarManchasPantalla = new List<cTimer>();
    List<float> listaFadingObjetivoManchas = new List<float>();

    Vector2 posicionActualManchaPantalla = Vector2.Zero;
    Vector2 escalaActualManchasPantalla = Vector2.Zero;
    #endregion

    #region escenario
    #region BALAS CALCULOS INICIALES ESCOPETA (necesario para calcular escaleras)
    #endregion
    #region DEPURADOR ESCENARIO
    #endregion
    #region Otros
    #endregion
    #endregion

    #region Zoom target player
    float zoomForzadoPorJugador = 500f;
    #endregion

    #region CONTROL TECLAS PRESIONADAS PARA LOGICA MENU GIGANTE
    int ultimoBotonPresionado = -1;
    #endregion

    #region comprobaciones de seguridad de carga de ficheros
    bool firstTimeInGame = true;
    #endregion
    #endregion
    
    #region niveles de carga
    #region Sectores demo
    /// <summary>
    /// Only logs its name. It adds no level definitions and sets no flag, so calling it leaves
    /// every list unchanged.
    /// </summary>
    private void CargarSectoresDePrueba()
    {
        Console.WriteLine("CargarSectoresDePrueba");
    }
    /// <summary>
    /// Appends the demo set: one survivor entry, then up to ten story entries from sectors 1 and 2.
    /// It neither clears the lists nor checks sectoresDemoYaCargados, so each call appends the same
    /// entries again. CargarSectoresFinales refuses to run until this method has set that flag, so
    /// this method has to be called first.
    /// </summary>
    private void CargarSectoresDemo()
    {
        Console.WriteLine("CargarSectoresDemo");
        // Set before any entry is added. If one of the constructors below threw, the flag would
        // already be true while only part of the demo set was in the lists.
        sectoresDemoYaCargados = true;
        #region Survivor demo
        // Survivor index 0. Its seventh cDefNivel argument, 200, starts a sequence that the final
        // loader continues by doubling: 400, 800, 1600, 3200. Its seventh cDefFantasmas argument,
        // 20, starts a sequence that grows by 5 per entry.
        listaDefinicionNivelesSurvivor.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_survivorPuro,
                                                                    new cDefNivel(1, 2, 0, 1, 3, 1, 200, 2),
                                                                    new cDefElementos(0, 0, 1, 1, 1, 1),
                                                                    new cDefFantasmas(0, 0, 0, 0, 0, 0, 20),
                                                                    new cDefItems(3, 3, 3, 3, 3, 0, 0)));
        #endregion

        #region Sector 1
        // Sector 1 exists only in this loader; CargarSectoresFinales adds nothing for it. Its
        // eight entries, story indices 0 to 7 when the flag is true, are complete after the demo
        // stage.
        if (sector1)
        {
            // Story index 0. Across this entry and the next six, cDefFantasmas puts a 3 in a
            // different one of its seven positions each time: seventh here, then third, first,
            // second, fourth, fifth and sixth, so each position is used exactly once.
            listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 0, 0, 0, 0, 1, 1000, 0),
                                                                        new cDefElementos(0, 0, 0, 0, 0, 0),
                                                                        new cDefFantasmas(0, 0, 0, 0, 0, 0, 3),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
            // Story index 1. It has the same cDefNivel values as index 0, with the first
            // cDefElementos argument switched from 0 to 1.
            listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 0, 0, 0, 0, 1, 1000, 0),
                                                                        new cDefElementos(1, 0, 0, 0, 0, 0),
                                                                        new cDefFantasmas(0, 0, 3, 0, 0, 0, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
            // Story indices 2 and 3 share their cDefNivel and cDefElementos(1, 1, 0, 0, 1, 0)
            // values and differ only in cDefFantasmas.
            listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 0, 0, 0, 0, 1, 1000, 0),
                                                                        new cDefElementos(1, 1, 0, 0, 1, 0),
                                                                        new cDefFantasmas(3, 0, 0, 0, 0, 0, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
            listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 0, 0, 0, 0, 1, 1000, 0),
                                                                        new cDefElementos(1, 1, 0, 0, 1, 0),
                                                                        new cDefFantasmas(0, 3, 0, 0, 0, 0, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
            // Story index 4. The first six entries of this sector all pass 1000 as the seventh
            // cDefNivel argument.
            listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 0, 0, 0, 0, 1,  1000, 0),
                                                                        new cDefElementos(1, 1, 0, 1, 1, 1),
                                                                        new cDefFantasmas(0, 0, 0, 3, 0, 0, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
            // Story index 5 is the last entry whose cDefNivel is all zeros apart from the sixth
            // argument (1) and the seventh (1000).
            listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 0, 0, 0, 0, 1, 1000, 0),
                                                                        new cDefElementos(1, 1, 1, 1, 0, 0),
                                                                        new cDefFantasmas(0, 0, 0, 0, 3, 0, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));

            // Story index 6. It is the only entry in either list whose seventh cDefNivel argument
            // is 30. It is also the only one whose cDefItems does not have 3 in all of its first
            // five positions; it passes 3 followed by zeros.
            listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 0, 0, 0, 0, 1, 30, 0),
                                                                        new cDefElementos(1, 1, 0, 1, 1, 1),
                                                                        new cDefFantasmas(0, 0, 0, 0, 0, 3, 0),
                                                                        new cDefItems(3, 0, 0, 0, 0, 0, 0)));

            // Story index 7 closes sector 1. In every sector, the closing entry is the only one
            // with first cDefNivel argument 4, seventh 1000 and a nonzero eighth argument. That
            // eighth argument runs 1, 2, 4, 6, 7, 8, 9 across sectors 1 to 7.
            listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(4, 0, 0, 0, 0, 1, 1000, 1),
                                                                        new cDefElementos(1, 1, 0, 1, 1, 1),
                                                                        new cDefFantasmas(0, 10, 0, 0, 0, 0, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
        }
        #endregion

        #region Sector 2
        // Only the first two sector 2 entries are added here, at story indices 8 and 9. The other
        // five are added later by CargarSectoresFinales, directly after these, so the sector's
        // seven entries stay adjacent in the list.
        if (sector2)
        {
            // Every sector 2 entry, here and in the final loader, passes 4 as the second cDefNivel
            // argument. Each other sector uses one fixed value for all its entries: 0 for sector
            // 1, and 3, 2, 1, 5, 6 for sectors 3 to 7.
            listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 4, 0, 0, 0, 1, 40, 0),
                                                                        new cDefElementos(1, 1, 1, 0, 1, 1),
                                                                        new cDefFantasmas(0, 0, 0, 0, 0, 0, 9),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
            // Story index 9. With all flags true, this is the last story entry a trial session
            // receives, because the final loader adds nothing while Guide.IsTrialMode is true.
            listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 4, 0, 0, 1, 1, 60, 0),
                                                                        new cDefElementos(1, 1, 1, 1, 0, 1),
                                                                        new cDefFantasmas(5, 1, 5, 0, 0, 0, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
        }
        #endregion
    }
    /// <summary>
    /// Appends the rest of the content: five survivor entries, then up to 35 story entries for
    /// sectors 2 to 7. It then runs RealizarComprobacionDeSeguridad and sets
    /// realizadaCargaDeTodosLosNiveles. Unless all three guard conditions hold, a call leaves every
    /// list unchanged; a later call made once they hold still performs the load.
    /// </summary>
    private void CargarSectoresFinales()
    {
        // Guide.IsTrialMode is true while the game runs as a trial, which blocks the load.
        // realizadaCargaDeTodosLosNiveles blocks a repeat once it is set below.
        // sectoresDemoYaCargados requires the demo entries to be in place, so the appended entries
        // land after them. Example: in a trial session only the ten demo story entries exist;
        // outside trial mode, the next call raises the story list to fifty and the survivor list
        // to six.
        if (!Guide.IsTrialMode && !realizadaCargaDeTodosLosNiveles && sectoresDemoYaCargados)
        {
            Console.WriteLine("CargarSectoresFinales survivor");
            // Survivor index 1. From here the seventh cDefNivel argument doubles with each entry
            // (400, 800, 1600, 3200), while the seventh cDefFantasmas argument grows by 5 (25, 30,
            // 35, 40), continuing from the demo's 200 and 20. All six survivor entries share
            // cDefElementos(0, 0, 1, 1, 1, 1).
            listaDefinicionNivelesSurvivor.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_survivorPuro,
                                                                        new cDefNivel(1, 3, 0, 1, 3, 1, 400, 2),
                                                                        new cDefElementos(0, 0, 1, 1, 1, 1),
                                                                        new cDefFantasmas(0, 0, 0, 0, 0, 0, 25),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 1)));
            listaDefinicionNivelesSurvivor.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_survivorPuro,
                                                                        new cDefNivel(1, 4, 0, 1, 3, 1, 800, 2),
                                                                        new cDefElementos(0, 0, 1, 1, 1, 1),
                                                                        new cDefFantasmas(0, 0, 0, 0, 0, 0, 30),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 1)));
            // Survivor index 3 is the first whose sixth cDefItems argument is nonzero (1). Index 4
            // raises it to 2, and index 5 goes back to 0.
            listaDefinicionNivelesSurvivor.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_survivorPuro,
                                                                        new cDefNivel(1, 1, 0, 1, 3, 1, 1600, 2),
                                                                        new cDefElementos(0, 0, 1, 1, 1, 1),
                                                                        new cDefFantasmas(0, 0, 0, 0, 0, 0, 35),
                                                                        new cDefItems(3, 3, 3, 3, 3, 1, 1)));
            listaDefinicionNivelesSurvivor.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_survivorPuro,
                                                                        new cDefNivel(1, 5, 0, 1, 3, 1, 3200, 2),
                                                                        new cDefElementos(0, 0, 1, 1, 1, 1),
                                                                        new cDefFantasmas(0, 0, 0, 0, 0, 0, 40),
                                                                        new cDefItems(3, 3, 3, 3, 3, 2, 1)));
            
            // Survivor index 5 breaks the doubling with 10000. Its seventh cDefFantasmas argument
            // comes from MAX_FANTASMAS_DEFINIDOS instead of a literal, so changing that constant
            // changes this entry.
            listaDefinicionNivelesSurvivor.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_survivorPuro,
                                                                        new cDefNivel(1, 6, 0, 1, 3, 1, 10000, 2),
                                                                        new cDefElementos(0, 0, 1, 1, 1, 1),
                                                                        new cDefFantasmas(0, 0,0, 0, 0, 0, MAX_FANTASMAS_DEFINIDOS),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 1)));
            
            Console.WriteLine("CargarSectoresFinales normales");
            #region Sector 2
            // Appends sector 2's remaining five entries at story indices 10 to 14, right after the
            // demo pair at 8 and 9. If sector1 were false, the demo pair would sit at 0 and 1 and
            // these entries would land at 2 to 6.
            if (sector2)
            {
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 4, 0, 1, 0, 1, 40, 0),
                                                                        new cDefElementos(1, 1, 1, 0, 0, 1),
                                                                        new cDefFantasmas(1, 1, 1, 0, 0, 2, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 1)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 4, 0, 0, 1, 1, 60, 0),
                                                                        new cDefElementos(1, 1, 0, 0, 1, 1),
                                                                        new cDefFantasmas(7, 2, 7, 0, 0, 0, 2),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
                // Story index 12 is the first sector 2 entry whose cDefItems ends with 1, 1.
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 4, 0, 0, 3, 1, 40, 0),
                                                                        new cDefElementos(1, 1, 1, 1, 1, 1),
                                                                        new cDefFantasmas(1, 1, 1, 0, 0, 7, 5),
                                                                        new cDefItems(3, 3, 3, 3, 3, 1, 1)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(3, 4, 0, 0, 2, 1, 60, 0),
                                                                        new cDefElementos(1, 1, 1, 1, 1, 1),
                                                                        new cDefFantasmas(10, 2, 10, 0, 0, 2, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 1)));
                // Story index 14 closes sector 2, with eighth cDefNivel argument 2.
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(4, 4, 0, 0, 2, 1, 1000, 2),
                                                                        new cDefElementos(1, 1, 1, 1, 1, 1),
                                                                        new cDefFantasmas(2, 10, 2, 0, 0, 2, 6),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
            }
            #endregion
            #region Sector 3
            // With all flags true, sector 3 starts at story index 15 (8 + 2 + 5) and fills indices
            // 15 to 21.
            if (sector3)
            {
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 3, 0, 0, 2, 1, 90, 0),
                                                                        new cDefElementos(1, 1, 0, 0, 1, 1),
                                                                        new cDefFantasmas(4, 1, 4, 0, 0, 0, 6),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 1)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 3, 0, 0, 3, 1, 90, 0),
                                                                        new cDefElementos(1, 1, 1, 0, 1, 1),
                                                                        new cDefFantasmas(7, 1, 7, 0, 0, 0, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 3, 0, 1, 0, 1, 60, 0),
                                                                        new cDefElementos(1, 1, 1, 0, 1, 1),
                                                                        new cDefFantasmas(2, 2, 2, 0, 0, 10, 4),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 1)));
                // Story index 18 is the only sector 3 entry whose cDefElementos ends in 0.
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 3, 0, 1, 1, 1, 60, 0),
                                                                        new cDefElementos(1, 1, 1, 1, 1, 0),
                                                                        new cDefFantasmas(4, 4, 4, 1, 0, 12, 4),
                                                                        new cDefItems(3, 3, 3, 3, 3, 1, 0)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(3, 3, 0, 0, 0, 1, 60, 0),
                                                                        new cDefElementos(1, 1, 1, 1, 0, 1),
                                                                        new cDefFantasmas(10, 3, 10, 1, 1, 0, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 1)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 3, 0, 1, 3, 1, 90, 0),
                                                                        new cDefElementos(1, 1, 1, 1, 1, 1),
                                                                        new cDefFantasmas(12, 2, 12, 2, 1, 1, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
                // Story index 21 closes sector 3; its eighth cDefNivel argument is 4.
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(4, 3, 0, 1, 3, 1, 1000, 4),
                                                                        new cDefElementos(1, 1, 1, 1, 1, 1),
                                                                        new cDefFantasmas(2, 12, 12, 2, 2, 1, 4),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
            }
            #endregion
            #region Sector 4
            // Sector 4 fills story indices 22 to 28 when every earlier flag is true.
            if (sector4)
            {
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(3, 2, 0, 0, 2, 1, 120, 0),
                                                                        new cDefElementos(1, 1, 1, 1, 0, 0),
                                                                        new cDefFantasmas(7, 2, 7, 2, 2, 1, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 1)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 2, 0, 1, 0, 1, 90, 0),
                                                                        new cDefElementos(1, 1, 1, 1, 0, 1),
                                                                        new cDefFantasmas(6, 6, 6, 2, 2, 3, 15),
                                                                        new cDefItems(3, 3, 3, 3, 3, 1, 0)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 2, 0, 0, 3, 1,120, 0),
                                                                        new cDefElementos(1, 1, 1, 0, 0, 1),
                                                                        new cDefFantasmas(7, 2, 7, 5, 5, 1, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 1, 1)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(3, 2, 0, 0, 1, 1, 90, 0),
                                                                        new cDefElementos(1, 1, 0, 0, 1, 1),
                                                                        new cDefFantasmas(7, 10, 7, 7, 7, 1, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 1)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 2, 0, 0, 1, 1, 90, 0),
                                                                        new cDefElementos(1, 1, 1, 0, 1, 1),
                                                                        new cDefFantasmas(2, 2, 5, 2, 2, 1, 25),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 2, 0, 1, 2, 1, 120, 0),
                                                                        new cDefElementos(1, 1, 1, 1, 1, 1),
                                                                        new cDefFantasmas(7, 12, 7, 1, 1, 5, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 1, 2)));
                // Story index 28 closes sector 4, with eighth cDefNivel argument 6.
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(4, 2, 0, 1, 2, 1, 1000, 6),
                                                                        new cDefElementos(1, 1, 1, 1, 1, 1),
                                                                        new cDefFantasmas(7, 12, 7, 1, 1, 5, 7),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
            }
            #endregion
            #region Sector 5
            // Sector 5 fills story indices 29 to 35 when every earlier flag is true.
            if (sector5)
            {
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 1, 0, 1, 1, 1, 120, 0),
                                                                        new cDefElementos(1, 1, 0, 1, 1, 1),
                                                                        new cDefFantasmas(7, 12, 7, 2, 2, 7, 4),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 1, 0, 0, 2, 1, 120, 0),
                                                                        new cDefElementos(1, 1, 1, 1, 0, 0),
                                                                        new cDefFantasmas(4, 4, 4, 2, 2, 20, 4),
                                                                        new cDefItems(3, 3, 3, 3, 3, 1, 1)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 1, 0, 0, 0, 1, 120, 0),
                                                                        new cDefElementos(1, 1, 0, 1, 1, 1),
                                                                        new cDefFantasmas(5, 5, 7, 2, 2, 20, 4),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 1, 0, 1, 3, 1, 120, 0),
                                                                        new cDefElementos(1, 1, 1, 0, 1, 1),
                                                                        new cDefFantasmas(7, 5, 7, 2, 0, 10, 4),
                                                                        new cDefItems(3, 3, 3, 3, 3, 1, 1)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(3, 1, 0, 1, 3, 1, 120, 0),
                                                                        new cDefElementos(1, 1, 1, 0, 1, 1),
                                                                        new cDefFantasmas(3, 25, 2, 2, 3, 2, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 1, 0, 0, 2, 1, 120, 0),
                                                                        new cDefElementos(1, 1, 1, 1, 0, 1),
                                                                        new cDefFantasmas(7, 5, 5, 7, 7, 7, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 1)));
                // Story index 35 closes sector 5, with eighth cDefNivel argument 7.
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(4, 1, 0, 0, 2, 1, 1000, 7),
                                                                        new cDefElementos(1, 1, 1, 1, 0, 1),
                                                                        new cDefFantasmas(7, 10, 5, 7, 7, 7, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
            }
            #endregion
            #region Sector 6
            // Sector 6 fills story indices 36 to 42 when every earlier flag is true.
            if (sector6)
            {
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 5, 0, 0, 0, 1, 120, 0),
                                                                        new cDefElementos(0, 0, 1, 0, 1, 1),
                                                                        new cDefFantasmas(0, 5, 2, 0, 0, 20, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 5, 0, 0, 3, 1, 120, 0),
                                                                        new cDefElementos(1, 1, 1, 1, 1, 1),
                                                                        new cDefFantasmas(2, 2, 2, 2, 2, 25, 4),
                                                                        new cDefItems(3, 3, 3, 3, 3, 1, 1)));
                // Story index 38 is the only sector 6 entry whose sixth cDefFantasmas argument is
                // below 20 (it passes 6). The other six pass values from 20 to 30.
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 5, 0, 1, 2, 1, 120, 0),
                                                                        new cDefElementos(1, 1, 0, 1, 1, 1),
                                                                        new cDefFantasmas(2, 10, 2, 2, 2, 6, 20),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 5, 0, 1, 1, 1, 120, 0),
                                                                        new cDefElementos(1, 1, 1, 0, 1, 1),
                                                                        new cDefFantasmas(2, 2, 2, 2, 2, 27, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 1, 1)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(3, 5, 0, 0, 0, 1, 120, 0),
                                                                        new cDefElementos(0, 1, 1, 1, 1, 0),
                                                                        new cDefFantasmas(0, 7, 2, 2, 2, 25, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 1)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 5, 0, 0, 2, 1, 120, 0),
                                                                        new cDefElementos(1, 1, 1, 1, 0, 1),
                                                                        new cDefFantasmas(2, 2, 2, 2, 2, 30, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
                // Story index 42 closes sector 6, with eighth cDefNivel argument 8.
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(4, 5, 0, 0, 2, 1, 1000, 8),
                                                                        new cDefElementos(1, 1, 1, 1, 0, 1),
                                                                        new cDefFantasmas(2, 12, 2, 2, 2, 22, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 2, 0)));
            }
            #endregion
            #region Sector 7
            // Sector 7 fills story indices 43 to 49, the end of the list. All of its entries
            // except the last two pass 0 as the first cDefFantasmas argument.
            if (sector7)
            {
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 6, 0, 0, 0, 1, 60, 0),
                                                                        new cDefElementos(0, 1, 0, 1, 1, 1),
                                                                        new cDefFantasmas(0, 10, 2, 2, 2, 10, 10),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 1)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 6, 0, 0, 1, 1, 120, 0),
                                                                        new cDefElementos(0, 1, 1, 0, 1, 1),
                                                                        new cDefFantasmas(0, 2, 0, 5, 2, 24, 10),
                                                                        new cDefItems(3, 3, 3, 3, 3, 1, 0)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(3, 6, 0, 1, 2, 1, 90, 0),
                                                                        new cDefElementos(0, 1, 1, 0, 1, 1),
                                                                        new cDefFantasmas(0, 10, 20, 0, 0, 5, 10),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 1)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 6, 0, 0, 3, 1, 120, 0),
                                                                        new cDefElementos(0, 1, 1, 1, 0, 1),
                                                                        new cDefFantasmas(0, 2, 0, 2, 0, 12, 22),
                                                                        new cDefItems(3, 3, 3, 3, 3, 1, 0)));
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(1, 6, 0, 0, 4, 1, 120, 0),
                                                                        new cDefElementos(0, 0, 1, 0, 1, 1),
                                                                        new cDefFantasmas(0, 0, 0, 0, 0, 15, 25),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 1)));
                // Story index 48 is the only entry in either list whose cDefItems ends in 2, 2.
                // Its cDefFantasmas passes 7 in every position.
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(0, 6, 0, 0, 4, 1, 90, 0),
                                                                        new cDefElementos(1, 1, 1, 1, 1, 1),
                                                                        new cDefFantasmas(7, 7, 7, 7, 7, 7, 0),
                                                                        new cDefItems(3, 3, 3, 3, 3, 2, 2)));
                // Story index 49 closes sector 7 and the story list, with eighth cDefNivel
                // argument 9.
                listaDefinicionNivelesStoryMode.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
                                                                        new cDefNivel(4, 6, 0, 0, 4, 1, 1000, 9),
                                                                        new cDefElementos(1, 1, 1, 1, 1, 1),
                                                                        new cDefFantasmas(7, 12, 7, 2, 7, 5, 5),
                                                                        new cDefItems(3, 3, 3, 3, 3, 0, 0)));
            }
            #endregion

            // The outer guard already required this flag to be false, so the check runs here on
            // the single pass that loads the full set. It runs after every entry has been appended
            // and before the flag is raised.
            if (!realizadaCargaDeTodosLosNiveles)
            {
                RealizarComprobacionDeSeguridad();
            }
            // Raised last. If RealizarComprobacionDeSeguridad or any constructor above threw, the
            // flag would stay false, and a later call would append the survivor entries and
            // sectors again on top of the partial set.
            realizadaCargaDeTodosLosNiveles = true;
        }
    }
    #endregion
    #endregion
}
