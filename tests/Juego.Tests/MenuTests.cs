/*
 * Drives the main menu by pad presses through cJuegoDePrueba. It checks the selected entry in
 * EstadoMenu together with the board texture, the difficulty, help and high-score screens, and
 * trial behaviour. Every test begins with HastaMenu. The trial tests read and set the Guide static
 * values IsTrialMode, PeticionesMarketplace and UltimoJugadorMarketplace between steps.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

public class MenuTests
{
    static string Tablero(cJuegoDePrueba juego)
    {
        return juego.Logica<cFondo2D>("fondoMenuPrincipal").TextureName;
    }

    /// <summary>
    /// One press, after which both the entry name and the board texture must match. The survivor
    /// entry is paired with the menuPrincipal_credits texture.
    /// </summary>
    static void Mover(cJuegoDePrueba juego, Buttons boton, string entrada, string textura)
    {
        juego.Pulsar(boton);
        Assert.Equal(entrada, juego.EstadoMenu);
        Assert.Equal(textura, Tablero(juego));
    }

    // Main menu and exit.
    [Fact]
    public void ElMenuRecorreSusEntradasYSalirTerminaElJuego()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.HastaMenu();
            // The three entries cycle iniciar, survivor, salir in both directions, so Down on
            // salir and Up on iniciar wrap around.
            Mover(juego, Buttons.DPadDown, "survivor", "menuPrincipal_credits");
            Mover(juego, Buttons.DPadDown, "salir", "menuPrincipal_salir");
            Mover(juego, Buttons.DPadDown, "iniciar", "menuPrincipal_iniciar");
            Mover(juego, Buttons.DPadUp, "salir", "menuPrincipal_salir");
            Mover(juego, Buttons.DPadUp, "survivor", "menuPrincipal_credits");
            Mover(juego, Buttons.DPadUp, "iniciar", "menuPrincipal_iniciar");
            Mover(juego, Buttons.DPadUp, "salir", "menuPrincipal_salir");
            Assert.False(juego.SalidaPedida);

            // A pressed on salir sets SalidaPedida straight away.
            juego.Pulsar(Buttons.A);
            Assert.True(juego.SalidaPedida);
        }
    }

    // Difficulty choice.
    [Fact]
    public void LaDificultadCambiaEntreUnoYCincoConSuTablero()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.HastaMenu();
            List<Texture2D> texturas = juego.Logica<List<Texture2D>>("listaTexturasFondoDificultad");
            // From 5, Left gives 1, Right then gives 5 and 4, and Left gives 5 again. So Left
            // raises the difficulty and wraps from 5 to 1, while Right lowers it and wraps from 1
            // to 5. The texture index is the difficulty minus one; for example, 4 shows
            // listaTexturasFondoDificultad[3].
            int[] esperados = { 1, 5, 4, 5 };
            Buttons[] botones = { Buttons.DPadLeft, Buttons.DPadRight, Buttons.DPadRight, Buttons.DPadLeft };
            Assert.Equal(5, (int)juego.Logica<object>("nivelDificultadActual"));
            for (int i = 0; i < botones.Length; i++)
            {
                juego.Pulsar(botones[i]);
                Assert.Equal(esperados[i], (int)juego.Logica<object>("nivelDificultadActual"));
                Texture2D mostrada = juego.Logica<cFondo2D>("fondoDificultad").Texture;
                Assert.Same(texturas[esperados[i] - 1], mostrada);
                Assert.EndsWith("fondoDificultad_" + esperados[i], mostrada.Name);
            }
            // Changing the difficulty leaves the selected entry on iniciar.
            Assert.Equal("iniciar", juego.EstadoMenu);
        }
    }

    // Help screens.
    [Fact]
    public void LaAyudaPasaSusNuevePaginasYVuelveAlMenu()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.HastaMenu();
            // Y opens help, and the pages are read only once the fondoPause layer is fully in.
            juego.Pulsar(Buttons.Y);
            Assert.Equal("enAyuda", juego.EstadoMenu);
            cBasic2DObject ayuda = juego.Logica<cBasic2DObject>("fondoPause");
            Assert.True(juego.PasoHasta(() => ayuda.Fading >= 1, 200));

            // From page 1, Left wraps to 9, then Right goes to 1 and then 2, matching the nine
            // textures in listaTexturasFondoPause.
            int[] paginas = { 9, 1, 2 };
            Buttons[] botones = { Buttons.DPadLeft, Buttons.DPadRight, Buttons.DPadRight };
            for (int i = 0; i < botones.Length; i++)
            {
                juego.Pulsar(botones[i]);
                Assert.EndsWith("Ayuda/fondoPause" + paginas[i], ayuda.Texture.Name);
            }
            Assert.Equal(9, juego.Logica<List<Texture2D>>("listaTexturasFondoPause").Count);

            juego.Pulsar(Buttons.B);
            Assert.Equal("iniciar", juego.EstadoMenu);
        }
    }

    // High-score table.
    [Fact]
    public void LosHighscoresMuestranCincoFilasDeCadaModo()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.HastaMenu();
            for (int i = 0; i < 5; i++)
            {
                // Row 0 holds the story scores and row 1 the survivor scores, five difficulties
                // each. They are set after reaching the menu and before the table opens.
                juego.dBase.listaHighscores[0, i] = 100 + i;
                juego.dBase.listaHighscores[1, i] = 900 + i;
            }
            juego.Pulsar(Buttons.X);
            Assert.Equal("enHighscores", juego.EstadoMenu);
            Assert.True(juego.PasoHasta(() => juego.Logica<cBasic2DObject>("fondoHighscores").Fading >= 1, 200));
            Assert.Equal(Tabla("Story Mode in...  ", 100), juego.dBase.Highscore_Text.Texto);

            // Right and Left both switch between the two tables, so two presses of Right return to
            // story.
            juego.Pulsar(Buttons.DPadRight);
            Assert.Equal(Tabla("Survivor Mode in... ", 900), juego.dBase.Highscore_Text.Texto);
            juego.Pulsar(Buttons.DPadRight);
            Assert.Equal(Tabla("Story Mode in...  ", 100), juego.dBase.Highscore_Text.Texto);
            juego.Pulsar(Buttons.DPadLeft);
            Assert.Equal(Tabla("Survivor Mode in... ", 900), juego.dBase.Highscore_Text.Texto);

            juego.Pulsar(Buttons.B);
            Assert.Equal("iniciar", juego.EstadoMenu);
        }
    }

    /// <summary>
    /// Rebuilds the expected text: the title, a blank line, then one indented row per difficulty
    /// from Impossible to Very Easy, with primero counting up. For example, a first value of 100
    /// gives a first row reading Impossible... 100. The two titles differ in trailing spaces and
    /// must match exactly.
    /// </summary>
    static string Tabla(string titulo, int primero)
    {
        string[] filas = { "Impossible... ", "Hard... ", "Normal... ", "Easy... ", "Very Easy... " };
        string texto = titulo + "\n\n";
        for (int i = 0; i < 5; i++)
        {
            texto += "    " + filas[i] + (primero + i) + "\n";
        }
        return texto;
    }

    // Story mode in the trial (locked story).
    [Fact]
    public void LaHistoriaEnLaDemoAvisaYSeQuedaEnElMenu()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear(pagado: false))
        {
            juego.HastaMenu();
            // In the trial, A on iniciar shows fondoLockedInDemo, and 30 steps later both the
            // logic state and the menu entry are unchanged.
            juego.Pulsar(Buttons.A);
            Assert.True(juego.Logica<cFondo2D>("fondoLockedInDemo").Fading > 0);
            juego.Paso(30);
            Assert.Equal("mainMenu", juego.EstadoLogico);
            Assert.Equal("iniciar", juego.EstadoMenu);
        }
    }

    // Trial purchase through the marketplace.
    [Fact]
    public void BackEnLaDemoPideElMarketplaceYSigueEnDemo()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear(pagado: false))
        {
            juego.HastaMenu();
            // PeticionesMarketplace counts requests. Back in the trial must add one for player
            // one, keep trial mode on and show fondoPurchase fully.
            int antes = Guide.PeticionesMarketplace;
            juego.Pulsar(Buttons.Back, 1);
            Assert.True(Guide.PeticionesMarketplace > antes);
            Assert.Equal(PlayerIndex.One, Guide.UltimoJugadorMarketplace);
            Assert.True(Guide.IsTrialMode);
            Assert.True(juego.Logica<cFondo2D>("fondoPurchase").Fading >= 1);
            Assert.Equal("iniciar", juego.EstadoMenu);
        }
    }

    // Rules: the trial timer ends the game; a purchase appends the full levels once.
    [Fact]
    public void LaDemoTerminaConSuTiempoYLaCompraCargaLosNivelesUnaVez()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear(pagado: false))
        {
            juego.HastaMenu();
            List<cDefinicionNivel> historia = juego.Logica<List<cDefinicionNivel>>("listaDefinicionNivelesStoryMode");
            List<cDefinicionNivel> survivor = juego.Logica<List<cDefinicionNivel>>("listaDefinicionNivelesSurvivor");
            // The trial lists hold 10 story levels and one survivor level.
            Assert.Equal(10, historia.Count);
            Assert.Single(survivor);

            cTimer demo = juego.Logica<cTimer>("temporizadorDemo");
            // The trial timer starts below 12 minutes. Set to 0.1 s, three steps are not enough to
            // quit, but five more are.
            Assert.True(demo.ActualTime < 12 * 60);
            demo.ActualTime = 0.1f;
            juego.Paso(3);
            Assert.False(juego.SalidaPedida);
            juego.Paso(5);
            Assert.True(juego.SalidaPedida);

            // One step after trial mode ends, the lists grow to 50 and 6. A further Back and 60
            // steps must not append them again, must not request the marketplace and must not show
            // fondoPurchase.
            Guide.IsTrialMode = false;
            juego.Paso();
            Assert.Equal(50, historia.Count);
            Assert.Equal(6, survivor.Count);
            int antes = Guide.PeticionesMarketplace;
            juego.Pulsar(Buttons.Back, 1);
            juego.Paso(60);
            Assert.Equal(50, historia.Count);
            Assert.Equal(6, survivor.Count);
            Assert.Equal(antes, Guide.PeticionesMarketplace);
            Assert.Equal(0f, juego.Logica<cFondo2D>("fondoPurchase").Fading);
        }
    }
}
