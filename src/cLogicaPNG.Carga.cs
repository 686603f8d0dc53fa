/*
 * Loads every sprite sheet the game draws from and cuts each one into named textures held in the
 * shared dBase.TextureDictionary, then builds and resets the ghost pool for the current level.
 * Each loader follows one pattern: it loads a sheet through dBase.ContentManager, passes the sheet
 * and each name to LoadTextureInDictionary, and disposes the sheet texture after its last name.
 * LoadTextureInDictionary stores either one image under its name or one key per frame of a range.
 * Ghost setup keeps fantasmaList and listaUltimoTipoZombieParaResurrecion as parallel per-slot
 * lists. LoadFantasmas fills both once and runs a full reset, ResetFantasmas assigns types from
 * listaDefinicionNivelesActual[nivelJuego], and ResucitarTodosLosFantasmasPorSurvivor reruns the
 * reset in resurrection mode.
 */
using System;
using Microsoft.Xna.Framework;
using SpriteSheetRuntime;
using Microsoft.Xna.Framework.Graphics;



// Clase de logica del juego, avatarsghostsandzombies

public partial class cLogicaPNG {

    #region Metodos de carga de assets
    /// <summary>
    /// Loads the two diagonal player animations, one sheet each, with frameJump 0 so every frame in
    /// the range is stored. Each sheet is disposed before the next is loaded, so only one of these
    /// sheet textures is held at a time.
    /// </summary>
    private void CargarPlayerTextures2() {

        SpriteSheet dSpriteSheet;
        string prefijoAnimacion;

        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/ash_haciaDiagonal1");
        prefijoAnimacion = "ash_haciaDiagonal1";
        // This range is inclusive, so it loads 162 frame keys, from ash_haciaDiagonal1 plus the
        // suffix for 0 up to the suffix for 161.
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 161),
                                    0, 1);
    // The sheet texture is released once all its names are read, so every entry from this sheet
    // has to be added before this line. ContentManager caches loaded assets, so loading the same
    // sheet path again returns this same object with its texture already disposed.
    dSpriteSheet.Texture.Dispose();

        // The second sheet repeats the same steps under its own prefix, so its keys cannot clash
        // with the first sheet's keys in the shared dictionary.
        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/ash_haciaDiagonal2");
        prefijoAnimacion = "ash_haciaDiagonal2";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 161),
                                    0, 1);
        dSpriteSheet.Texture.Dispose();
    }

    /// <summary>
    /// Loads single-image textures only. Every call passes (-1, -1), so each name is stored exactly
    /// as given, with no frame suffix, and frameJump has no effect. Digits, HUD parts and menu
    /// buttons come from four sheets loaded in turn, and each sheet is disposed after its last
    /// name.
    /// </summary>
    private void CargandoFuentesYHud() {
        SpriteSheet dSpriteSheet;

        // Red and white digits both come from this one sheet, 22 names in all: ten digits plus one
        // invisible entry per colour.
        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/fonts_1");


        // These keys run from "0_matura_60_rojo" to "9_matura_60_rojo", one image per digit.
        for (int i = 0; i < 10; i++) {

            // The integer is joined as text, so i = 3 gives the key "3_matura_60_rojo".
            LoadTextureInDictionary(dSpriteSheet, i + "_matura_60_rojo", new animLimits2D(-1, -1),
                                    0, 0);
        }

        LoadTextureInDictionary(dSpriteSheet, "invisible_matura_60_rojo", new animLimits2D(-1, -1),
                                    0, 0);


        // These are the same ten digits in white. The keys differ only in the colour word, so red
        // and white entries never share a key.
        for (int i = 0; i < 10; i++) {

            LoadTextureInDictionary(dSpriteSheet, i + "_matura_60_blanco", new animLimits2D(-1, -1),
                                    0, 0);
        }

        LoadTextureInDictionary(dSpriteSheet, "invisible_matura_60_blanco", new animLimits2D(-1, -1),
                                    0, 0);

        // The font sheet is disposed only after all 22 digit and invisible names have been read
        // from it.
        dSpriteSheet.Texture.Dispose();

        //HUD Parte1

        Console.WriteLine("-> Loading HUD PARTE1");

        // The console line printed just before this load names the HUD sheet in progress. If
        // loading fails, the last line shows which sheet it was.
        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/hudParte1");

        LoadTextureInDictionary(dSpriteSheet, "fondoNoHayControlador", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "avisoHayQueRecargar", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "fondoGameOver", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "fondoFinalHistoria", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "fondoGoodJob", new animLimits2D(-1, -1),
                                    0, 0);


        LoadTextureInDictionary(dSpriteSheet, "guiRayo_azul", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "guiRayo_rojo", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "guiRayo_verde", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "guiRayo_fuego", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "guiRayo_bfg", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "hud_barraPoder_estandar", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "hud_barraPoder_azul", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "hud_barraPoder_rojo", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "hud_barraPoder_verde", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "hud_barraPoder_fuego", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "hud_barraPoder_bfg", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "hud_pila", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "hudPrincipal_rayoItem", new animLimits2D(-1, -1),
                                    0, 0);
        LoadTextureInDictionary(dSpriteSheet, "hudPrincipal_rayoPoder", new animLimits2D(-1, -1),
                                    0, 0);
        LoadTextureInDictionary(dSpriteSheet, "hudPrincipal_rayoRojo", new animLimits2D(-1, -1),
                                    0, 0);
        LoadTextureInDictionary(dSpriteSheet, "hudPrincipal_rayoVerde", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "radar_a", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "fondoNoche", new animLimits2D(-1, -1),
                                    0, 0);


        dSpriteSheet.Texture.Dispose();

        Console.WriteLine("-> OK");

        //HUD Parte2

        Console.WriteLine("-> Loading HUD PARTE2");

        // hudParte2 is loaded only after hudParte1 has been disposed. It supplies the neutral,
        // blue, flamethrower, BFG and hit hudPrincipal variants. The item, power, red and green
        // variants were already read from hudParte1.
        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/hudParte2");

        LoadTextureInDictionary(dSpriteSheet, "tapaViewportsPlayer_1", new animLimits2D(-1, -1),
                                    0, 0);


        LoadTextureInDictionary(dSpriteSheet, "nieblaGuerra", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "pasarTutorial", new animLimits2D(-1, -1),
                                    0, 0);


        LoadTextureInDictionary(dSpriteSheet, "hudPrincipal_neutro", new animLimits2D(-1, -1),
                                    0, 0);
        LoadTextureInDictionary(dSpriteSheet, "hudPrincipal_rayoAzul", new animLimits2D(-1, -1),
                                    0, 0);
        LoadTextureInDictionary(dSpriteSheet, "hudPrincipal_rayoLanzallamas", new animLimits2D(-1, -1),
                                    0, 0);
        LoadTextureInDictionary(dSpriteSheet, "hudPrincipal_rayoBFG", new animLimits2D(-1, -1),
                                    0, 0);
        LoadTextureInDictionary(dSpriteSheet, "hudPrincipal_rayoGolpe", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "simboloBarraPoder", new animLimits2D(-1, -1),
                                    0, 0);
        LoadTextureInDictionary(dSpriteSheet, "simboloBarraEnergia", new animLimits2D(-1, -1),
                                    0, 0);
        LoadTextureInDictionary(dSpriteSheet, "contenedorVidas", new animLimits2D(-1, -1),
                                    0, 0);
        LoadTextureInDictionary(dSpriteSheet, "indicadorPuntos", new animLimits2D(-1, -1),
                                    0, 0);
        LoadTextureInDictionary(dSpriteSheet, "indicadorCorredor", new animLimits2D(-1, -1),
                                    0, 0);
        LoadTextureInDictionary(dSpriteSheet, "indicadorFantasmas", new animLimits2D(-1, -1),
                                    0, 0);
        LoadTextureInDictionary(dSpriteSheet, "contenedorItem", new animLimits2D(-1, -1),
                                    0, 0);
        LoadTextureInDictionary(dSpriteSheet, "cabezaPersonajeRadar", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "fondoMaquinaDestruccionRojos", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "fondoMaquinaRayos", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "fondoPortalPersonajes", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "fondoFinalHistoriaDemo", new animLimits2D(-1, -1),
                                    0, 0);
        dSpriteSheet.Texture.Dispose();


        Console.WriteLine("-> Loading HUD PARTE3");

        // The third HUD sheet holds only the three main menu buttons.
        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/hudParte3");


        LoadTextureInDictionary(dSpriteSheet, "menuPrincipal_iniciar", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "menuPrincipal_salir", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "menuPrincipal_credits", new animLimits2D(-1, -1),
                                    0, 0);
        // hudParte3 is released straight after its three buttons, because nothing else is read
        // from it.
        dSpriteSheet.Texture.Dispose();
    }


    /// <summary>
    /// Loads ten ghost sheets, each split into three directions: HaciaAbajo, HaciaArriba and
    /// HaciaDerecha. Each key is the prefix, then "_", then the frame suffix. Frame counts differ
    /// by sheet, counting the inclusive upper limit: 36 for each zombie, 33 for red, green, fat and
    /// toxic, 32 for blue and 30 for kamikaze.
    /// </summary>
    private void CargandoFantasmas() {
        SpriteSheet dSpriteSheet;
        string prefijoAnimacion;

        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/FantasmaZombie1");
        // All three directions come from the same sheet, so they must all be added before the
        // texture is disposed below.
        prefijoAnimacion = "FantasmaZombie1_HaciaAbajo";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 35),
                                    0, 2);
        prefijoAnimacion = "FantasmaZombie1_HaciaArriba";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 35),
                                    0, 2);
        prefijoAnimacion = "FantasmaZombie1_HaciaDerecha";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 35),
                                    0, 2);
        dSpriteSheet.Texture.Dispose();

        // Each zombie sheet uses its own number in both the asset path and the prefix, so
        // FantasmaZombie2 keys never overlap FantasmaZombie1 keys.
        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/FantasmaZombie2");
        prefijoAnimacion = "FantasmaZombie2_HaciaAbajo";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 35),
                                    0, 2);
        prefijoAnimacion = "FantasmaZombie2_HaciaArriba";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 35),
                                    0, 2);
        prefijoAnimacion = "FantasmaZombie2_HaciaDerecha";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 35),
                                    0, 2);
        dSpriteSheet.Texture.Dispose();

        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/FantasmaZombie3");
        prefijoAnimacion = "FantasmaZombie3_HaciaAbajo";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 35),
                                    0, 2);
        prefijoAnimacion = "FantasmaZombie3_HaciaArriba";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 35),
                                    0, 2);
        prefijoAnimacion = "FantasmaZombie3_HaciaDerecha";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 35),
                                    0, 2);
        dSpriteSheet.Texture.Dispose();


        // Red ghosts use the range 0 to 32, which is 33 frames per direction and three fewer than
        // the zombies.
        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/FantasmaRojo");
        prefijoAnimacion = "FantasmaRojo_HaciaAbajo";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 32),
                                    0, 2);
        prefijoAnimacion = "FantasmaRojo_HaciaArriba";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 32),
                                    0, 2);
        prefijoAnimacion = "FantasmaRojo_HaciaDerecha";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 32),
                                    0, 2);
        dSpriteSheet.Texture.Dispose();

        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/FantasmaVerde");
        prefijoAnimacion = "FantasmaVerde_HaciaAbajo";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 32),
                                    0, 2);
        prefijoAnimacion = "FantasmaVerde_HaciaArriba";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 32),
                                    0, 2);
        prefijoAnimacion = "FantasmaVerde_HaciaDerecha";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 32),
                                    0, 2);
        dSpriteSheet.Texture.Dispose();

        // The blue ghost range stops at 31, so it has 32 frames per direction, one fewer than red,
        // green, fat and toxic.
        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/FantasmaAzul");
        prefijoAnimacion = "FantasmaAzul_HaciaAbajo";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 31),
                                    0, 2);
        prefijoAnimacion = "FantasmaAzul_HaciaArriba";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 31),
                                    0, 2);
        prefijoAnimacion = "FantasmaAzul_HaciaDerecha";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 31),
                                    0, 2);
        dSpriteSheet.Texture.Dispose();

        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/FantasmaGordo");
        prefijoAnimacion = "FantasmaGordo_HaciaAbajo";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 32),
                                    0, 2);
        prefijoAnimacion = "FantasmaGordo_HaciaArriba";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 32),
                                    0, 2);
        prefijoAnimacion = "FantasmaGordo_HaciaDerecha";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 32),
                                    0, 2);
        dSpriteSheet.Texture.Dispose();

        // The kamikaze range stops at 29, giving 30 frames per direction, the shortest of the
        // living ghosts.
        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/FantasmaKamikaze");
        prefijoAnimacion = "FantasmaKamikaze_HaciaAbajo";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 29),
                                    0, 2);
        prefijoAnimacion = "FantasmaKamikaze_HaciaArriba";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 29),
                                    0, 2);
        prefijoAnimacion = "FantasmaKamikaze_HaciaDerecha";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 29),
                                    0, 2);
        dSpriteSheet.Texture.Dispose();

        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/FantasmaToxico");
        prefijoAnimacion = "FantasmaToxico_HaciaAbajo";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 32),
                                    0, 2);
        prefijoAnimacion = "FantasmaToxico_HaciaArriba";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 32),
                                    0, 2);
        prefijoAnimacion = "FantasmaToxico_HaciaDerecha";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 32),
                                    0, 2);
        dSpriteSheet.Texture.Dispose();


        // The dead ghost sheet follows the same three-direction pattern as the living ghosts,
        // under its own FantasmaMuerto prefix.
        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/FantasmaMuerto");
        prefijoAnimacion = "FantasmaMuerto_HaciaAbajo";
        // The dead-ghost animation is shorter: an inclusive range of 0 to 11, which is 12 frames
        // per direction.
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 11),
                                    0, 2);
        prefijoAnimacion = "FantasmaMuerto_HaciaArriba";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 11),
                                    0, 2);
        prefijoAnimacion = "FantasmaMuerto_HaciaDerecha";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 11),
                                    0, 2);
        dSpriteSheet.Texture.Dispose();

    }

    /// <summary>
    /// All nine item animations come from the single items sheet with an identical range. Every
    /// prefix must be added before the dispose at the end, and the range expression is repeated in
    /// each call, so changing the frame count means editing all nine calls.
    /// </summary>
    private void CargandoItems() {
        SpriteSheet dSpriteSheet;
        string prefijoAnimacion;

        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/items");
        prefijoAnimacion = "Destello";
        // 0 + (5 * (2 + 1)) = 15, and the range is inclusive, so each item animation has 16
        // frames, 0 through 15.
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 0 + (5 * (2 +1))),
                                    0, 3);
        prefijoAnimacion = "CajaSorpresa";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 0 + (5 * (2 +1))),
                                    0, 3);
        prefijoAnimacion = "Llama";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 0 + (5 * (2 +1))),
                                    0, 3);
        prefijoAnimacion = "ManzanaParcial";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 0 + (5 * (2 +1))),
                                    0, 3);
        prefijoAnimacion = "ManzanaVida";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 0 + (5 * (2 +1))),
                                    0, 3);
        prefijoAnimacion = "MataFantasmas";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 0 + (5 * (2 +1))),
                                    0, 3);
        prefijoAnimacion = "Reloj";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 0 + (5 * (2 +1))),
                                    0, 3);
        prefijoAnimacion = "VidaExtra";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 0 + (5 * (2 +1))),
                                    0, 3);
        prefijoAnimacion = "Fuerza";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 0 + (5 * (2 +1))),
                                    0, 3);
        dSpriteSheet.Texture.Dispose();
    }

    /// <summary>
    /// Loads effect textures from three sheets. These are animated effects with inclusive ranges,
    /// plus single images for the clouds, explosion marks and onomatopoeia words. The ranges vary:
    /// each ray colour has 10 frames (0 to 9), LlamaPoder has 16 and nubeToxica has 7.
    /// </summary>
    private void CargandoParticulas() {
        SpriteSheet dSpriteSheet;
        string prefijoAnimacion;

        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/particulasParte1");
        prefijoAnimacion = "explosionNuclear";
        // 0 + (5 * (4 + 1)) = 25, and the range is inclusive, so this loads 26 frames, 0 through
        // 25.
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 0 + (5 * (4 +1))),
                                    0, 0);
        prefijoAnimacion = "rayo_azul";
        // The four ray colours share the 0 to 9 range. Each colour gets its own block of ten keys
        // under its own prefix.
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 9),
                                    0, 0);
        prefijoAnimacion = "rayo_rojo";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 9),
                                    0, 0);
        prefijoAnimacion = "rayo_verde";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 9),
                                    0, 0);
        prefijoAnimacion = "rayo_fuego";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 9),
                                    0, 0);
        prefijoAnimacion = "LlamaPoder";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 15),
                                    0, 0);


        for (int i = 0; i < 6; ++i) {
            // These are single images keyed nube1 through nube6, with no frame suffix.
            prefijoAnimacion = "nube" + (i + 1).ToString();//nube1 - nube6
            LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(-1, -1),
                                    0,
                                    0);

        }

        // nubeToxica is animated, unlike nube1 to nube6. Its keys carry frame suffixes, while the
        // plain cloud keys do not.
        prefijoAnimacion = "nubeToxica";
        LoadTextureInDictionary(dSpriteSheet, prefijoAnimacion, new animLimits2D(0, 6),
                                    0, 0);


        dSpriteSheet.Texture.Dispose();


        // PArticulas PARTE2
        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/particulasParte2");

        // This uses the same 26-frame range as explosionNuclear, but reads from the second
        // particle sheet. CampoFuerza and disparoBFG below take 16 frames each.
        LoadTextureInDictionary(dSpriteSheet, "explosionEnergetica", new animLimits2D(0, 0 + (5 * (4 +1))),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "CampoFuerza", new animLimits2D(0, 15),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "disparoBFG", new animLimits2D(0, 15),
                                    0, 0);

        // The three explosion marks are single images stored under their full names.
        LoadTextureInDictionary(dSpriteSheet, "marcaExplosion_1", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "marcaExplosion_2", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "marcaExplosion_3", new animLimits2D(-1, -1),
                                    0, 0);

        dSpriteSheet.Texture.Dispose();
        

        // Onomatopeyas
        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/onomatopeyas");

        // All 27 onomatopoeia images come from this one sheet as single-image keys. They must all
        // be read before the dispose at the end of the method.
        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_boing", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_crash", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_bam", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_bang", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_bang2", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_kapow", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_pow", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_pow2", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_sock", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_whakoom", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_whoosh", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_zwap", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_1_punto", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_5_puntos", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_10_puntos", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_15_puntos", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_20_puntos", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_25_puntos", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_combo", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_superCombo", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_megaCombo", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_ultraCombo", new animLimits2D(-1, -1),
                                    0, 0);


        // This loads the onomatopeya_respawn image. ResucitarTodosLosFantasmasPorSurvivor passes
        // the word "respawn" to the onomatopoeia manager.
        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_respawn", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_cyprus", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_denali", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_fiji", new animLimits2D(-1, -1),
                                    0, 0);

        LoadTextureInDictionary(dSpriteSheet, "onomatopeya_matterhorn", new animLimits2D(-1, -1),
                                    0, 0);

        dSpriteSheet.Texture.Dispose();
    }

    private void CargandoExplicaciones() {
    }


    /// <summary>
    /// Loads the scenery. There are four object sizes, each with one key per scenario (up to
    /// cTerrain2D.NUM_ESCENARIOS) and per variant (three). Large and very large objects come from
    /// escenarioParte1, and small and medium objects from escenarioParte2. The animated ray and
    /// ghost machines are loaded last from escenarioParte2.
    /// </summary>
    private void CargandoEscena() {
        SpriteSheet dSpriteSheet;


        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/escenarioParte1");

        // This covers 7 scenarios times 3 variants, giving 21 single-image keys, with both indices
        // 1-based, for example "objetosGrandes_escenario_7_3".
        for (int i = 0; i < cTerrain2D.NUM_ESCENARIOS; i++) {
            for (int j = 0; j < 3; ++j) {
                // (i + 1) and (j + 1) turn the zero-based loop counters into the 1-based numbers
                // in the key. For example, i = 0 and j = 2 give "objetosGrandes_escenario_1_3".
                LoadTextureInDictionary(dSpriteSheet, "objetosGrandes_escenario_" + (i + 1).ToString() + "_" + (j + 1).ToString(), new animLimits2D(-1, -1),
                                    0, 0);

            }
        }

        for (int i = 0; i < cTerrain2D.NUM_ESCENARIOS; i++) {
            for (int j = 0; j < 3; ++j) {
                // This uses the same key pattern with the objetosMuyGrandes prefix, still read
                // from escenarioParte1, so it must finish before that sheet is disposed below.
                LoadTextureInDictionary(dSpriteSheet, "objetosMuyGrandes_escenario_" + (i + 1).ToString() + "_" + (j + 1).ToString(), new animLimits2D(-1, -1),
                                    0, 0);

            }
        }


        dSpriteSheet.Texture.Dispose();


        dSpriteSheet = dBase.ContentManager.Load<SpriteSheet>("SpriteSheet/escenarioParte2");

        for (int i = 0; i < cTerrain2D.NUM_ESCENARIOS; i++) {
            for (int j = 0; j < 3; ++j) {
                // Small objects follow the same scenario and variant numbering, now read from
                // escenarioParte2.
                LoadTextureInDictionary(dSpriteSheet, "objetosPequenos_escenario_" + (i + 1).ToString() + "_" + (j + 1).ToString(), new animLimits2D(-1, -1),
                                    0, 0);

            }
        }

        for (int i = 0; i < cTerrain2D.NUM_ESCENARIOS; i++) {
            for (int j = 0; j < 3; ++j) {
                // Medium objects fill the same key grid with their own prefix, from the same
                // second sheet.
                LoadTextureInDictionary(dSpriteSheet, "objetosMedianos_escenario_" + (i + 1).ToString() + "_" + (j + 1).ToString(), new animLimits2D(-1, -1),
                                    0, 0);

            }
        }

        // rayMachineBase uses the inclusive range 0 to 4, giving five frames.
        LoadTextureInDictionary(dSpriteSheet, "rayMachineBase", new animLimits2D(0, 4),
                        0, 0);
        // 0 + (4 * (4 + 1)) = 20, and the range is inclusive, so this loads 21 frames, 0 through
        // 20.
        LoadTextureInDictionary(dSpriteSheet, "rayMachineSuperior", new animLimits2D(0, 0 + (4 * (4 +1))),
                       0, 0);
        // ghostMachineBase and ghostMachineContenedor share the inclusive range 0 to 25, so each
        // gets 26 frames.
        LoadTextureInDictionary(dSpriteSheet, "ghostMachineBase", new animLimits2D(0, 25), 
                        0, 0);
        LoadTextureInDictionary(dSpriteSheet, "ghostMachineContenedor", new animLimits2D(0, 25),
                        0, 0);


        dSpriteSheet.Texture.Dispose();
    }
    /// <summary>
    /// Adds one or more textures cut from a sprite sheet to the shared texture dictionary. The
    /// limits (-1, -1) mean a single image stored under animationName itself. Any other limits are
    /// an inclusive frame range, stored as animationName + "_" + the suffix for each frame index.
    /// Dictionary.Add throws on a key that is already present, so each name may be loaded only once
    /// per dictionary, and running any loader twice throws.
    /// </summary>
    private void LoadTextureInDictionary(SpriteSheet ss, string animationName, animLimits2D limits, int frameJump, int dictIndex) {
        // Either limit being -1 selects the single-image path. So (0, -1) or (-1, 5) also store
        // one image under animationName, with no suffix.
        if (limits.X == -1 || limits.Y == -1) {
            // The same string is used as the dictionary key and as the name passed to
            // LoadTextureByNameAndSpriteSheetInDictionary, so the stored key is exactly the name
            // requested from the sheet.
            dBase.TextureDictionary.Add(animationName, dBase.Utils.LoadTextureByNameAndSpriteSheetInDictionary(animationName, ss));
        } else {
            // jumpCounter decides which frames are kept: a frame loads only when the counter is 0,
            // and the counter wraps to 0 once it exceeds frameJump. As a result, one frame in
            // every frameJump + 1 is kept. If limits.X is above limits.Y, the loop never runs and
            // nothing is added.
            int jumpCounter = 0;
            // The upper limit is inclusive: limits (0, 161) give 162 frames, numbered 0 through
            // 161.
            for (int i = limits.X; i < limits.Y + 1; ++i) {
                // With frameJump 0, every frame loads, because the counter goes 0, then 1, then
                // back to 0. With frameJump 2 and limits (0, 8), only frames 0, 3 and 6 load.
                if (jumpCounter == 0) {
                    // The suffix comes from the frame index i, not from a count of loaded frames.
                    // So when frameJump is above 0, the skipped frames leave gaps in the key
                    // sequence.
                    string auxAnimationName = animationName + "_" + dBase.Utils.GetAnimationSuffix(i);
                    dBase.TextureDictionary.Add(auxAnimationName, dBase.Utils.LoadTextureByNameAndSpriteSheetInDictionary(auxAnimationName, ss));
                }
                jumpCounter++;
                if (jumpCounter > frameJump) {
                    jumpCounter = 0;
                }
            }
        }
    }

    #endregion

    #region Metodos de loading de fantasmas

    /// <summary>
    /// Builds the fixed pool of MAX_FANTASMAS_DEFINIDOS ghosts, then runs a full reset that
    /// disables every slot before the current level's mix is assigned.
    /// </summary>
    public void LoadFantasmas() {
        // The loading stage text is set to "Ghosts" before the pool is built, so it names this
        // step for its whole duration.
        dBase.LoadingText = "Ghosts";
        Console.WriteLine("-> Loading ghosts");
        // Ghosts are appended, not replaced, so fantasmaList must start empty for fantasmaList[i]
        // to be the ghost just added. On a second call, index i would point at an older ghost.
        for (int i = 0; i < MAX_FANTASMAS_DEFINIDOS; i++) {
            // Every ghost starts at (180, 180) with the same player and shared managers.
            // ResetFantasmas later sets its type and, with inhabilitarlosTodos true, moves it to
            // cGenericMovable.POSICIONATOMARPORCULO2D.
            fantasmaList.Add(new cFantasma2D(dBase, dMainNode, jugador, manejadorOndasEnergia, manejadorOnomatopeyas, manejadorNubesToxicas, new Vector2(180, 180), true));
            fantasmaList[i].CameraDependantForDrawing = true;

            // This list grows in step with fantasmaList, so the same slot index is valid in both.
            // ResetFantasmas depends on that when it reads the zombie type kept for resurrection.
            listaUltimoTipoZombieParaResurrecion.Add(0);

            // Clearing the target means no ghost is the current target once the pool has been
            // rebuilt.
            targetActualFantasma = null;
        }

        // The combo timer is created before the reset, so it already exists during the reset and
        // whatever runs after it.
        temporizadorCombos = new cTimer(dBase);

        // resurrecion is false here, so zombie types are rolled at random and stored.
        // inhabilitarlosTodos is true, so slots the level does not use stay disabled.
        ResetFantasmas(false, true);
    

        Console.WriteLine("-> OK");
    }

    /// <summary>
    /// Assigns ghost types to pool slots in a fixed order: blue, fat, kamikaze, red, toxic, green,
    /// then zombies. The counts for the current level (nivelJuego) must add up to no more than
    /// fantasmaList.Count, or the indexer throws. Any change to the order moves which slots become
    /// zombies, and with it which stored zombie type each slot gets back on resurrection.
    /// </summary>
    public void ResetFantasmas(bool resurrecion, bool inhabilitarlosTodos) {

    #region Reset de toda la lista de fantasmas
        // Disabling and moving every ghost before Reset makes sure that slots past the level's
        // total keep no type left over from an earlier level. A resurrection passes false, so
        // unused slots keep whatever state they already have.
        if (inhabilitarlosTodos) {
            for (int i = 0; i < fantasmaList.Count; ++i) {
                // Every slot gets the same three settings here. Any slot that the level's counts
                // leave unassigned therefore ends in one known state.
                fantasmaList[i].Fading = 0;
                fantasmaList[i].Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
                fantasmaList[i].SetTipoFantasma(cFantasma2D.cTipoFantasma.inhabilitado);
            }
        }

        for (int i = 0; i < fantasmaList.Count; ++i) {
            // Reset runs on every slot before the types are set, so SetTipoFantasma below acts on
            // a ghost that has already been reset.
            fantasmaList[i].Reset(resurrecion);
        }
        #endregion

        // This is the next free slot. It is shared by all the type loops, so each type takes a
        // contiguous block of slots right after the previous one.
        int contFantasmasActual = 0;
        #region Fantasmas azules

        // The slot counter starts at 0, so blue ghosts always take the first slots. The level's
        // counts are read from nivelJuego, which must already name the new level before this
        // method runs.
        for (int i = 0; i < listaDefinicionNivelesActual[nivelJuego].defFantasmas.numFantasmasAzules; ++i) {
            fantasmaList[contFantasmasActual].SetTipoFantasma(cFantasma2D.cTipoFantasma.azul);
            contFantasmasActual++;
        }

        #endregion
        #region Fantasmas gordos

        // Fat ghosts follow on from wherever the blue ones stopped. For example, with 2 blue and 1
        // fat, blue fills slots 0 and 1 and fat takes slot 2.
        for (int i = 0; i < listaDefinicionNivelesActual[nivelJuego].defFantasmas.numFantasmasGordos; ++i) {
            fantasmaList[contFantasmasActual].SetTipoFantasma(cFantasma2D.cTipoFantasma.gordo);
            contFantasmasActual++;
        }

        #endregion

        #region Fantasmas Kamikaze

        for (int i = 0; i < listaDefinicionNivelesActual[nivelJuego].defFantasmas.numFantasmasKamikazes; ++i) {
            fantasmaList[contFantasmasActual].SetTipoFantasma(cFantasma2D.cTipoFantasma.kamikaze);
            contFantasmasActual++;
        }

        #endregion

        #region Fantasmas rojos

        // A count of 0 for any type skips its loop and leaves the next free slot where it was, so
        // the following type starts there.
        for (int i = 0; i < listaDefinicionNivelesActual[nivelJuego].defFantasmas.numFantasmasRojos; ++i) {
            fantasmaList[contFantasmasActual].SetTipoFantasma(cFantasma2D.cTipoFantasma.rojo);
            contFantasmasActual++;
        }

        #endregion

        #region Fantasmas toxicos

        for (int i = 0; i < listaDefinicionNivelesActual[nivelJuego].defFantasmas.numFantasmasToxicos; ++i) {
            fantasmaList[contFantasmasActual].SetTipoFantasma(cFantasma2D.cTipoFantasma.toxico);
            contFantasmasActual++;
        }

        #endregion
        #region Fantasmas verdes

        for (int i = 0; i < listaDefinicionNivelesActual[nivelJuego].defFantasmas.numFantasmasVerdes; ++i) {
            fantasmaList[contFantasmasActual].SetTipoFantasma(cFantasma2D.cTipoFantasma.verde);
            contFantasmasActual++;
        }

        #endregion
        #region Fantasmas zombie

        // Zombies come last, so the first zombie sits at the slot after the sum of all six earlier
        // counts. For example, counts of 2, 1, 0, 3, 0 and 1 place the first zombie in slot 7.
        for (int i = 0; i < listaDefinicionNivelesActual[nivelJuego].defFantasmas.numFantasmasZombies; ++i) {

            // On resurrection, each zombie slot gets back the type rolled for that same slot index
            // at the last non-resurrection reset. This only matches if the level's counts for the
            // earlier types have not changed since then, because those counts decide where the
            // zombie slots start.
            if (resurrecion) {
                // A stored 0 gives zombie1, 1 gives zombie2, and any other value gives zombie3. A
                // slot that was never rolled still holds the 0 added by LoadFantasmas, so it comes
                // back as zombie1.
                if (listaUltimoTipoZombieParaResurrecion[contFantasmasActual] == 0) {
                    fantasmaList[contFantasmasActual].SetTipoFantasma(cFantasma2D.cTipoFantasma.zombie1);
                } else if (listaUltimoTipoZombieParaResurrecion[contFantasmasActual] == 1) {
                    fantasmaList[contFantasmasActual].SetTipoFantasma(cFantasma2D.cTipoFantasma.zombie2);
                } else {
                    fantasmaList[contFantasmasActual].SetTipoFantasma(cFantasma2D.cTipoFantasma.zombie3);
                }

            } else {
                // This splits the range into thirds: below 33 gives zombie1, 33 up to below 66
                // gives zombie2, and the rest gives zombie3. The chosen type is stored per slot so
                // a later resurrection brings the same one back.
                float auxRandomNumber = dBase.Randomizer.GetRandomFloat(0, 100);

                // The draw is compared with 33 and 66. If draws are spread evenly from 0 to 100,
                // zombie3 covers the widest band, from 66 up.
                if (auxRandomNumber < 33.0f) {
                    fantasmaList[contFantasmasActual].SetTipoFantasma(cFantasma2D.cTipoFantasma.zombie1);
                    listaUltimoTipoZombieParaResurrecion[contFantasmasActual] = 0;
                } else if (auxRandomNumber < 66.0f) {
                    fantasmaList[contFantasmasActual].SetTipoFantasma(cFantasma2D.cTipoFantasma.zombie2);
                    listaUltimoTipoZombieParaResurrecion[contFantasmasActual] = 1;
                } else {
                    fantasmaList[contFantasmasActual].SetTipoFantasma(cFantasma2D.cTipoFantasma.zombie3);
                    listaUltimoTipoZombieParaResurrecion[contFantasmasActual] = 2;
                }
            }
            // The slot counter moves on once per zombie, whichever branch ran, so the next zombie
            // always takes the following slot.
            contFantasmasActual++;
        }
        #endregion

        // diferenciaFantasmas returns to 0 on every reset, including resurrections, after all
        // types have been assigned.
        diferenciaFantasmas = 0;

        // This is set far above any pool size, as a starting value for the count of ghosts alive
        // before the last reading.
        numeroFantasmasVivosAntesDeUltimaLectura = 999999;
    }

    /// <summary>
    /// Brings the whole level's ghost mix back after a round is survived, keeping each zombie's
    /// previous type. It does not disable all the slots first.
    /// </summary>
    private void ResucitarTodosLosFantasmasPorSurvivor() {
        Console.WriteLine("ResucitarTodosLosFantasmasPorSurvivor");

        // The respawn effect is shown only when the player list does not count as dead for
        // scoring.
        if (!jugador.MuertoParaPuntuar()) {
            // The effect is placed at the player's current position. It passes the word "respawn",
            // the generic onomatopoeia sound, and the values 100 and 2.0f.
            manejadorOnomatopeyas.NuevaOnomatopeya(jugador.Position2D, "respawn", cManejadorOnomatopeyas.cSonido.s_onomatopeyaGenerico, 100, 2.0f);
        }

        // resurrecion true makes each zombie slot reuse its stored type. inhabilitarlosTodos false
        // skips the disable pass, so slots beyond the level's total are only Reset and are not set
        // to inhabilitado.
        ResetFantasmas(true, false);
    }
    #endregion
}
