/*
 * Plays story and survivor games from the menu with cJuegoDePrueba and checks the flow between
 * level cards, play, pause, Good Job, game over, the ending and back-to-game. The helpers read
 * logic values by name and wait on named layers' Fading. SaltarTarjeta must run while a level card
 * is coming or already showing, since it waits for levelTransition before pressing B. Music is
 * checked through EnBucle, which watches the private soundCue of a cSound. Several tests set
 * Guide.IsTrialMode or timers directly to reach later states quickly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

public class PartidaTests
{
    static cBasic2DObject Capa(cJuegoDePrueba juego, string campo)
    {
        return juego.Logica<cBasic2DObject>(campo);
    }

    static cPlayer Jugador(cJuegoDePrueba juego)
    {
        return juego.Logica<cPlayer>("jugador");
    }

    static cTimer TiempoNivel(cJuegoDePrueba juego)
    {
        return juego.Logica<cTimer>("temporizadorPartidaRestante");
    }

    static int Nivel(cJuegoDePrueba juego)
    {
        return juego.Logica<int>("nivelJuego");
    }

    static bool EsperarTarjeta(cJuegoDePrueba juego)
    {
        // True once the logic is in levelTransition and the level card is fully faded in; the wait
        // length is PasoHasta's own default.
        return juego.PasoHasta(() => juego.EstadoLogico == "levelTransition" && Capa(juego, "fondoExplicacionNivel").Fading >= 1);
    }

    static void SaltarTarjeta(cJuegoDePrueba juego)
    {
        // The failure message carries both states, so a missing card shows where the game stopped.
        Assert.True(EsperarTarjeta(juego), "no level card: " + juego.EstadoLogico + " " + juego.EstadoMenu);
        juego.Pulsar(Buttons.B, 2);
        Assert.True(juego.PasoHasta(() => juego.EstadoLogico == "updating" && juego.EstadoMenu == "jugar"));
    }

    static void MatarFantasmas(cJuegoDePrueba juego)
    {
        foreach (cFantasma2D fantasma in juego.Logica<List<cFantasma2D>>("fantasmaList"))
        {
            fantasma.Matar();
        }
    }

    // A looping cue plays now or has been restarted since (the placeholder cues last 0.1 s).
    static bool EnBucle(cJuegoDePrueba juego, cSound sonido)
    {
        FieldInfo cue = typeof(cSound).GetField("soundCue", BindingFlags.NonPublic | BindingFlags.Instance);
        // Compares by reference, so a new cue object counts as a restart. The result is true if
        // the cue was replaced within 120 steps or is still playing.
        object antes = cue.GetValue(sonido);
        juego.PasoHasta(() => cue.GetValue(sonido) != antes, 120);
        return cue.GetValue(sonido) != antes || sonido.IsPlaying();
    }

    static void PausarYSalirAlMenu(cJuegoDePrueba juego)
    {
        // The second Start goes to the menu only once the pause layer is fully in; EsperarMenu
        // then waits for the menu.
        juego.Pulsar(Buttons.Start);
        Assert.True(juego.PasoHasta(() => Capa(juego, "fondoPause").Fading >= 1));
        juego.Pulsar(Buttons.Start);
        juego.EsperarMenu();
    }

    // A on "iniciar" (paid) -> level 0's card, which waits for B -> play.
    [Fact]
    public void HistoriaEmpiezaEnElNivel0TrasLaTarjeta()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear(pagado: true))
        {
            juego.HastaMenu();
            // In the paid game, A on iniciar starts story mode at level 0, with the story list
            // active and the first explanation card showing.
            juego.Pulsar(Buttons.A);
            Assert.True(EsperarTarjeta(juego));
            Assert.Equal(0, Nivel(juego));
            Assert.Same(juego.Logica<object>("listaDefinicionNivelesStoryMode"), juego.Logica<object>("listaDefinicionNivelesActual"));
            Assert.EndsWith("_PNG/explicaciones/explicacion_nivel_1", Capa(juego, "fondoExplicacionNivel").TextureName);
            Assert.Equal(1f, Capa(juego, "fondoTransicionEntreNiveles").Fading);
            // The card stays up for 120 steps without input; only B moves on.
            juego.Paso(120);
            Assert.Equal("levelTransition", juego.EstadoLogico);

            juego.Pulsar(Buttons.B, 2);
            Assert.True(juego.PasoHasta(() => juego.EstadoLogico == "updating" && juego.EstadoMenu == "jugar"));
            Assert.Equal(0f, Capa(juego, "fondoExplicacionNivel").Fading);
            // Level 0 starts with 990 to 1000 seconds left, 15 lives and 3 living ghosts at the
            // starting difficulty.
            Assert.InRange(TiempoNivel(juego).ActualTime, 990f, 1000f);
            Assert.Equal(15, Jugador(juego).NumeroVidasPlayers);
            Assert.Equal(3, juego.Logica<int>("numeroFantasmasVivos"));
        }
    }

    // Survivor's card (type 2) -> play with ghosts and a running timer -> Good Job when it ends.
    [Fact]
    public void SurvivorSeGanaAlAcabarElTiempo()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.HastaMenu();
            // HastaJuego(true) starts survivor: its card uses the second explanation image, and 20
            // ghosts are alive.
            juego.HastaJuego(true);
            Assert.EndsWith("_PNG/explicaciones/explicacion_nivel_2", Capa(juego, "fondoExplicacionNivel").TextureName);
            Assert.Same(juego.Logica<object>("listaDefinicionNivelesSurvivor"), juego.Logica<object>("listaDefinicionNivelesActual"));
            Assert.Equal(20, juego.Logica<int>("numeroFantasmasVivos"));
            float antes = TiempoNivel(juego).ActualTime;
            // 70 steps take 1 to 1.2 seconds off the timer, about 1/60 s per step, and the level
            // is not yet passed.
            juego.Paso(70);
            Assert.InRange(TiempoNivel(juego).ActualTime, antes - 1.2f, antes - 1f);
            Assert.False(juego.Logica<bool>("pasarDeNivel"));

            // Setting the timer to 0.1 s ends survivor as a win within 30 steps, with the Good Job
            // sound and layer.
            TiempoNivel(juego).ActualTime = 0.1f;
            Assert.True(juego.PasoHasta(() => juego.Logica<bool>("pasarDeNivel"), 30));
            Assert.Equal(cSound.cSoundState.playing, juego.Logica<cSound>("sonido_GoodJob").SoundState);
            Assert.True(juego.PasoHasta(() => Capa(juego, "fondoGoodJob").Fading >= 1, 60));
        }
    }

    // Start pauses and stops the world, B resumes, Start in the pause goes to the menu; music follows.
    [Fact]
    public void PausaDetieneElMundoYStartVuelveAlMenu()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.HastaMenu();
            juego.HastaJuego(true);
            // During play the first scenario loop runs and the menu music does not; the reverse
            // holds after returning to the menu.
            Assert.True(EnBucle(juego, juego.Logica<List<cSound>>("listaSonidosEscenario")[0]));
            Assert.False(EnBucle(juego, juego.Logica<cSound>("sonidoMenuPrincipal")));

            juego.Pulsar(Buttons.Start);
            Assert.Equal("pausado", juego.EstadoMenu);
            // While paused, the level timer must not move even as the pause layer fades in. After
            // B and 10 steps it is lower again.
            float parado = TiempoNivel(juego).ActualTime;
            Assert.True(juego.PasoHasta(() => Capa(juego, "fondoPause").Fading >= 1));
            Assert.Equal(parado, TiempoNivel(juego).ActualTime);

            juego.Pulsar(Buttons.B);
            Assert.True(juego.PasoHasta(() => juego.EstadoMenu == "jugar"));
            juego.Paso(10);
            Assert.True(TiempoNivel(juego).ActualTime < parado);

            PausarYSalirAlMenu(juego);
            Assert.True(EnBucle(juego, juego.Logica<cSound>("sonidoMenuPrincipal")));
            Assert.False(EnBucle(juego, juego.Logica<List<cSound>>("listaSonidosEscenario")[0]));
        }
    }

    // A won level shows Good Job, then nivelJuego+1 with full life through the next card.
    [Fact]
    public void NivelSuperadoPasaAlSiguienteTrasLaTarjeta()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear(pagado: true))
        {
            juego.HastaMenu();
            juego.HastaJuego(false);
            // Life is set to 50 before winning, to show that the next level restores it to 100.
            Jugador(juego).PorcentajeVida = 50;
            MatarFantasmas(juego);
            Assert.True(juego.PasoHasta(() => juego.Logica<bool>("pasarDeNivel"), 300));
            Assert.Equal(cSound.cSoundState.playing, juego.Logica<cSound>("sonido_GoodJob").SoundState);
            Assert.True(juego.PasoHasta(() => Capa(juego, "fondoGoodJob").Fading >= 1, 60));
            // nivelJuego stays 0 during Good Job and becomes 1 by the time the next card comes.
            Assert.Equal(0, Nivel(juego));

            Assert.True(juego.PasoHasta(() => juego.EstadoLogico == "levelTransition", 300));
            Assert.Equal(1, Nivel(juego));
            Assert.Equal(100f, Jugador(juego).PorcentajeVida);
            SaltarTarjeta(juego);
            Assert.Equal(1, Nivel(juego));
            Assert.False(juego.Logica<bool>("pasarDeNivel"));
            Assert.InRange(TiempoNivel(juego).ActualTime, 990f, 1000f);
        }
    }

    // Death in story level 0 retries for free; from level 7 the last life goes and game over shows, A -> menu.
    [Fact]
    public void MorirReintentaYSinVidasAcabaEnGameOver()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear(pagado: true))
        {
            juego.HastaMenu();
            juego.HastaJuego(false);
            // With one life left, dying in level 0 goes back to a card without losing that life.
            Jugador(juego).NumeroVidasPlayers = 1;
            Jugador(juego).PorcentajeVida = 0;
            Assert.True(juego.PasoHasta(() => juego.EstadoLogico == "levelTransition", 300));
            Assert.Equal(1, Jugador(juego).NumeroVidasPlayers);
            Assert.Equal("jugar", juego.EstadoMenu);
            // nivelJuego is set to 8 while the card is up, so the next play is that level. There
            // the last life is spent, giving gameOver with 0 lives and the game-over sound; A then
            // returns to the menu.
            juego.FijarLogica("nivelJuego", 8);
            SaltarTarjeta(juego);

            Jugador(juego).PorcentajeVida = 0;
            Assert.True(juego.PasoHasta(() => juego.EstadoMenu == "gameOver", 300));
            Assert.Equal(0, Jugador(juego).NumeroVidasPlayers);
            Assert.Equal(cSound.cSoundState.playing, juego.Logica<cSound>("sonido_gameOver").SoundState);
            Assert.True(juego.PasoHasta(() => Capa(juego, "fondoGameOver").Fading >= 1, 120));
            juego.Pulsar(Buttons.A);
            juego.EsperarMenu();
        }
    }

    // Past the last level -> finalHistoria, the demo screen in the trial and the full one once paid; A -> menu.
    [Fact]
    public void PasadoElUltimoNivelLlegaElFinal()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.HastaMenu();
            juego.HastaJuego(true);
            // Survivor has a single level in the trial, so ending its timer passes the last level.
            // nivelJuego becomes 1 and finalHistoria shows the demo image.
            TiempoNivel(juego).ActualTime = 0.1f;
            Assert.True(juego.PasoHasta(() => juego.EstadoMenu == "finalHistoria", 400));
            Assert.Equal(1, Nivel(juego));
            Assert.Equal(cSound.cSoundState.playing, juego.Logica<cSound>("sonido_gameOver").SoundState);
            Assert.True(juego.PasoHasta(() => Capa(juego, "fondoFinalHistoria").Fading >= 1, 120));
            Assert.EndsWith("fondoFinalHistoriaDemo", Capa(juego, "fondoFinalHistoria").TextureName);

            // Leaving trial mode switches the ending image on the next step.
            Guide.IsTrialMode = false;
            juego.Paso();
            Assert.EndsWith("fondoFinalHistoria", Capa(juego, "fondoFinalHistoria").TextureName);
            juego.Pulsar(Buttons.A);
            juego.EsperarMenu();
        }
    }

    // After a passed level, B on the menu resumes its level, difficulty, points and lives.
    [Fact]
    public void VolverAPartidaRecuperaNivelDificultadPuntosYVidas()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear(pagado: true))
        {
            juego.HastaMenu();
            // Right lowers the difficulty from 5 to 4, which starts the game with 12 lives instead
            // of 15.
            juego.Pulsar(Buttons.DPadRight);
            juego.HastaJuego(false);
            Assert.Equal(12, Jugador(juego).NumeroVidasPlayers);
            MatarFantasmas(juego);
            Assert.True(juego.PasoHasta(() => Capa(juego, "fondoGoodJob").Fading >= 1, 300));
            // Points and lives are set after the win and during the level-1 card, so the resumed
            // values can be told apart from defaults.
            Jugador(juego).PuntosObtenidosEnJuego = 777;
            SaltarTarjeta(juego);
            Jugador(juego).NumeroVidasPlayers = 5;
            PausarYSalirAlMenu(juego);
            // Back in the menu, Right lowers the difficulty to 3 and the points read 0. Yet B
            // resumes level 1 with the saved difficulty 4, 777 points and 5 lives.
            juego.Pulsar(Buttons.DPadRight);
            Assert.Equal(3, Convert.ToInt32(juego.Logica<object>("nivelDificultadActual")));
            Assert.Equal(0, Jugador(juego).PuntosObtenidosEnJuego);
            Assert.True(juego.Logica<cFondo2D>("fondoBackToGame").Fading > 0);

            juego.Pulsar(Buttons.B);
            SaltarTarjeta(juego);
            Assert.Equal(1, Nivel(juego));
            Assert.Equal(4, Convert.ToInt32(juego.Logica<object>("nivelDificultadActual")));
            Assert.Equal(777, Jugador(juego).PuntosObtenidosEnJuego);
            Assert.Equal(5, Jugador(juego).NumeroVidasPlayers);
            Assert.Same(juego.Logica<object>("listaDefinicionNivelesStoryMode"), juego.Logica<object>("listaDefinicionNivelesActual"));
        }
    }

    // In survivor play every ghost comes back when the 15 s wave countdown ends.
    [Fact]
    public void SurvivorResucitaLosFantasmasCada15Segundos()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.HastaMenu();
            juego.HastaJuego(true);
            MatarFantasmas(juego);
            // Once all 20 ghosts are dead, they stay dead for 60 more steps. Cutting
            // temporizadorAntesDeResurrecion to 0.1 brings all 20 back within 30 steps and
            // restarts the countdown above 14 s.
            Assert.True(juego.PasoHasta(() => juego.Logica<int>("numeroFantasmasVivos") == 0, 300));
            juego.Paso(60);
            Assert.Equal(0, juego.Logica<int>("numeroFantasmasVivos"));

            juego.Logica<cTimer>("temporizadorAntesDeResurrecion").ActualTime = 0.1f;
            Assert.True(juego.PasoHasta(() => juego.Logica<int>("numeroFantasmasVivos") == 20, 30));
            Assert.True(juego.Logica<cTimer>("temporizadorAntesDeResurrecion").ActualTime > 14f);
        }
    }
}
