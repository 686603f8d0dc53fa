/*
 * Starts story-mode games whose first levels are replaced with chosen definitions, and checks
 * in-level elements: the ray, the ghost machine, combos, items, boss waves, meteors, toxic clouds
 * and the night layer. Jugar reaches the menu, lets the test rewrite entries of the story level
 * list, and only then starts story play, so level edits must happen before HastaJuego. Campo reads
 * non-public fields by reflection. The extern alias reaches a GamePad type whose static
 * EstadoDePrueba keeps a pad state between steps until it is set back to null.
 */
extern alias juego;
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PadDePrueba = juego::Microsoft.Xna.Framework.Input.GamePad;

public class ElementosTests
{
    /// <summary>
    /// Builds a story-mode level definition of the given type and hora from the ghost counts, using
    /// all-zero element and item definitions when none are given.
    /// </summary>
    static cDefinicionNivel Nivel(int tipo, int hora, cDefFantasmas fantasmas, cDefItems items = null, cDefElementos elementos = null)
    {
        return new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode,
            new cDefNivel(tipo, 0, 0, hora, 0, 1, 1000, 0), elementos ?? new cDefElementos(0, 0, 0, 0, 0, 0),
            fantasmas, items ?? new cDefItems(0, 0, 0, 0, 0, 0, 0));
    }

    /// <summary>
    /// A failure while reaching play disposes the game before rethrowing, so a broken setup does
    /// not leave it open. On success the caller owns the returned game and disposes it through
    /// using.
    /// </summary>
    static cJuegoDePrueba Jugar(Action<List<cDefinicionNivel>> niveles)
    {
        cJuegoDePrueba juego = cJuegoDePrueba.Crear(pagado: true);
        try
        {
            juego.HastaMenu();
            niveles(juego.Logica<List<cDefinicionNivel>>("listaDefinicionNivelesStoryMode"));
            juego.HastaJuego(false);
            return juego;
        }
        catch
        {
            juego.Dispose();
            throw;
        }
    }

    /// <summary>
    /// GetType().GetField only finds fields visible on the runtime type, so a private field
    /// declared on a base class is not found. GetField then returns null and GetValue fails with a
    /// null reference.
    /// </summary>
    static T Campo<T>(object objeto, string campo)
    {
        return (T)objeto.GetType().GetField(campo, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objeto);
    }

    /// <summary>
    /// Replaces the whole pad state with only these buttons down. Being static, it stays set across
    /// every following step until EstadoDePrueba is cleared.
    /// </summary>
    static void Mantener(Buttons botones)
    {
        PadDePrueba.EstadoDePrueba = new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(botones), new GamePadDPad());
    }

    /// <summary>
    /// A floating word counts as visible only while its Fading is above zero, so a word that has
    /// already faded out does not count.
    /// </summary>
    static bool PalabraVisible(cJuegoDePrueba juego, string textura)
    {
        List<cOnomatopeya> palabras = Campo<List<cOnomatopeya>>(juego.Logica<cManejadorOnomatopeyas>("manejadorOnomatopeyas"), "OnomatopeyaList");
        return palabras.Exists(p => p.TextureName == textura && p.Fading > 0);
    }

    static void SiguienteNivel(cJuegoDePrueba juego)
    {
        // Waits up to 600 steps for the level card to be fully faded in, presses B, then waits for
        // play to resume in the jugar menu state.
        Assert.True(juego.PasoHasta(() => juego.EstadoLogico == "levelTransition" && juego.Logica<cBasic2DObject>("fondoExplicacionNivel").Fading >= 1, 600));
        juego.Pulsar(Buttons.B, 2);
        Assert.True(juego.PasoHasta(() => juego.EstadoLogico == "updating" && juego.EstadoMenu == "jugar"));
    }

    // The blue ray (X) held on a blue ghost swells it until it pops: +1 point and its word.
    [Fact]
    public void ElRayoAzulRevientaAlFantasmaAzulYDaSuPuntoYSuPalabra()
    {
        // The level holds a single ghost, from the first count of cDefFantasmas, which the test
        // takes as the blue one.
        using (cJuegoDePrueba juego = Jugar(h => h[0] = Nivel(cDefinicionNivel.cTipoNivel.Normal, cTerrain2D.DE_DIA, new cDefFantasmas(1, 0, 0, 0, 0, 0, 0))))
        {
            cPlayer jugador = juego.Logica<cPlayer>("jugador");
            cFantasma2D azul = juego.Logica<List<cFantasma2D>>("fantasmaList")[0];
            juego.Pulsar(0, 2, new Vector2(0, -0.5f));
            // Both coordinates must lie within ±4096 before the player is placed relative to the
            // ghost.
            Assert.InRange(azul.Position2D.X, -4096f, 4096f);
            Assert.InRange(azul.Position2D.Y, -4096f, 4096f);
            Mantener(Buttons.X);
            // Runs at most 300 steps, stopping at the first point. The player is put back 250
            // below the ghost on every step so the distance holds wherever the ghost goes, and the
            // HUD must show the blue-ray texture on each of those steps.
            for (int i = 0; i < 300 && jugador.PuntosObtenidosEnJuego == 0; i++)
            {
                jugador.Position2D = azul.Position2D + new Vector2(0, 250);
                juego.Paso();
                Assert.Equal("hudPrincipal_rayoAzul", juego.Logica<cBasic2DObject>("fondoHudPrincipal").TextureName);
            }
            Assert.Equal(1, jugador.PuntosObtenidosEnJuego);
            Assert.True(PalabraVisible(juego, "onomatopeya_1_punto"));
        }
    }

    // The ray takes the nearest ghost in its cone, not the first in the list; let go, a swollen
    // ghost shrinks back to exactly its own size, so it can bite again.
    [Fact]
    public void ElRayoTomaAlMasCercanoYAlSoltarloVuelveASuTamano()
    {
        using (cJuegoDePrueba juego = Jugar(h => h[0] = Nivel(cDefinicionNivel.cTipoNivel.Normal, cTerrain2D.DE_DIA, new cDefFantasmas(2, 0, 0, 0, 0, 0, 0))))
        {
            cPlayer jugador = juego.Logica<cPlayer>("jugador");
            List<cFantasma2D> azules = juego.Logica<List<cFantasma2D>>("fantasmaList");
            juego.Pulsar(0, 2, new Vector2(0, -0.5f));
            // The spot is fixed from ghost 1's position after the opening input. On each step
            // ghost 0 is put 400 above the player and ghost 1 only 150 above, so ghost 1 is nearer
            // even though ghost 0 comes first in the list.
            Vector2 lugar = azules[1].Position2D + new Vector2(0, 150);
            foreach (cFantasma2D azul in azules.GetRange(0, 2))
            {
                Campo<cTimer>(azul, "temporizadorBloqueoPorOtroMotivo").ActualTime = 10; // held in place, as after a melee hit
            }
            Mantener(Buttons.X);
            for (int i = 0; i < 4; i++)
            {
                jugador.Position2D = lugar;
                azules[0].Position2D = lugar + new Vector2(0, -400);
                azules[1].Position2D = lugar + new Vector2(0, -150);
                juego.Paso();
                Assert.Same(azules[1], jugador.MovableTargetUltimo);
            }
            // A scale above 180 means ghost 1 has swollen. Clearing the pad state releases X, and
            // within 300 steps its scale must return to exactly 180 by 180; this is an exact float
            // comparison.
            Assert.True(Campo<Vector2>(azules[1], "escalaActual").X > 180);
            PadDePrueba.EstadoDePrueba = null;
            Assert.True(juego.PasoHasta(() => Campo<Vector2>(azules[1], "escalaActual") == new Vector2(180, 180), 300));
        }
    }

    // A player who walked onto the ghost machine and stands still there bounces back the way he came.
    [Fact]
    public void QuietoSobreLaMaquinaReboteHaciaDondeVino()
    {
        // The sixth ghost count and the sixth element count are each 1. The test reads the
        // terrain's ghostMachineContenedor as the machine.
        using (cJuegoDePrueba juego = Jugar(h => h[0] = Nivel(cDefinicionNivel.cTipoNivel.Normal, cTerrain2D.DE_DIA, new cDefFantasmas(0, 0, 0, 0, 0, 1, 0),
            elementos: new cDefElementos(0, 0, 0, 0, 0, 1))))
        {
            cPlayer jugador = juego.Logica<cPlayer>("jugador");
            cTerrain2D terreno = juego.Logica<cTerrain2D>("terreno");
            juego.Pulsar(0, 2, new Vector2(0, 0.5f));
            Vector2 centro = Campo<cAnimation2D>(terreno, "ghostMachineContenedor").Position2D;
            jugador.Position2D = centro;
            // Starting on the machine centre with no input held, the player must leave the base
            // within 600 steps. X must stay exactly the same and Y must end up smaller than the
            // centre's.
            Assert.True(juego.PasoHasta(() => !terreno.IsInGhostMachineBase(jugador.Position2D), 600));
            Assert.Equal(centro.X, jugador.Position2D.X);
            Assert.True(jugador.Position2D.Y < centro.Y);
        }
    }

    // Three kills inside one half-second reading add the combo bonus and show "combo".
    [Fact]
    public void TresMuertesEnMedioSegundoDanElCombo()
    {
        // Four ghosts, of which only three are killed, so one is left alive.
        using (cJuegoDePrueba juego = Jugar(h => h[0] = Nivel(cDefinicionNivel.cTipoNivel.Normal, cTerrain2D.DE_DIA, new cDefFantasmas(0, 0, 0, 0, 0, 4, 0))))
        {
            cPlayer jugador = juego.Logica<cPlayer>("jugador");
            List<cFantasma2D> fantasmas = juego.Logica<List<cFantasma2D>>("fantasmaList");
            // Forty steps pass before the kills. The three Matar calls then fall between the same
            // two steps, well inside the half second.
            juego.Paso(40);
            for (int i = 0; i < 3; i++)
            {
                fantasmas[i].Matar();
            }
            // Worked value: three kills at 5 points each plus the 100 combo bonus give 115. The
            // wait ends as soon as the total passes the 15 from the kills alone, so the equality
            // then also requires the bonus to be in.
            juego.PasoHasta(() => jugador.PuntosObtenidosEnJuego > 15, 120);
            Assert.Equal(3 * 5 + 100, jugador.PuntosObtenidosEnJuego);
            Assert.True(PalabraVisible(juego, "onomatopeya_combo"));
        }
    }

    // Walking onto the clock adds 10 s to the level timer; onto the extra life adds a life.
    [Fact]
    public void PisarElRelojYLaVidaExtraAplicaSusEfectos()
    {
        // The item counts set only the last two slots, giving two items; items[0] is taken as the
        // clock and items[1] as the extra life.
        using (cJuegoDePrueba juego = Jugar(h => h[0] = Nivel(cDefinicionNivel.cTipoNivel.Normal, cTerrain2D.DE_DIA, new cDefFantasmas(0, 0, 0, 0, 0, 1, 0), new cDefItems(0, 0, 0, 0, 0, 1, 1))))
        {
            cPlayer jugador = juego.Logica<cPlayer>("jugador");
            List<cItem2D> items = juego.Logica<List<cItem2D>>("itemList");
            for (int i = 0; i < 2; i++)
            {
                // Each item's waiting timer is zeroed and itemManchadorDePantalla is cleared, so
                // that touching it applies its effect at once.
                Campo<cTimer>(items[i], "temporizadorAntesDeSerUtil").ActualTime = 0;
                typeof(cItem2D).GetField("itemManchadorDePantalla", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(items[i], false);
            }
            cTimer tiempo = juego.Logica<cTimer>("temporizadorPartidaRestante");
            float antes = tiempo.ActualTime;
            int vidas = jugador.NumeroVidasPlayers;

            jugador.Position2D = items[0].Position2D;
            juego.Paso(2);
            // The two steps let the level timer run down slightly, so the gain shows as between
            // 9.9 and 10 seconds rather than exactly 10.
            Assert.InRange(tiempo.ActualTime, antes + 9.9f, antes + 10f);
            Assert.True(items[0].Usado);

            jugador.Position2D = items[1].Position2D;
            juego.Paso(2);
            Assert.Equal(vidas + 1, jugador.NumeroVidasPlayers);
            Assert.True(items[1].Usado);
        }
    }

    // A wave near an inner ghost kills it; the last one wins and blows the saucer up; off in other levels.
    [Fact]
    public void LasOndasMatanLosFantasmasDelJefeUnoAUnoYElUltimoGanaElNivel()
    {
        // Moves the first story level that is a boss level with two inner ghosts into slot 0.
        using (cJuegoDePrueba juego = Jugar(h => h[0] = h.Find(d => d.defNivel.tipoNivel == cDefinicionNivel.cTipoNivel.EliminarJefeFinal && d.defNivel.numFantasmasInterioresJefeFinal == 2)))
        {
            cJefeFinal jefe = juego.Logica<cJefeFinal>("JefeFinal");
            List<cAnimation2D> interiores = Campo<List<cAnimation2D>>(jefe, "listaFantasmasInteriores");
            cManejadorOndasEnergia ondas = juego.Logica<cManejadorOndasEnergia>("manejadorOndasEnergia");
            juego.Paso(10);
            Assert.True(jefe.QuedanFantasmasInterioresVivos);

            // A wave on the first inner ghost kills only that one, so pasarDeNivel stays false
            // while the second lives.
            ondas.NuevaOndaEnergia(interiores[0].Position2D, "explosionNuclear");
            juego.Paso(2);
            Assert.True(jefe.QuedanFantasmasInterioresVivos);
            Assert.False(juego.Logica<bool>("pasarDeNivel"));

            // Killing the second inner ghost sets pasarDeNivel and starts the boss explosion
            // animation.
            ondas.NuevaOndaEnergia(interiores[1].Position2D, "explosionNuclear");
            juego.Paso(2);
            Assert.False(jefe.QuedanFantasmasInterioresVivos);
            Assert.True(juego.Logica<bool>("pasarDeNivel"));
            Assert.True(Campo<cAnimation2D>(jefe, "explosion").IsPlaying());

            // Once the next level is under way, nivelJuego is 1, no inner ghosts remain and the
            // saucer is fully faded, so the boss state does not carry over.
            SiguienteNivel(juego);
            Assert.Equal(1, juego.Logica<int>("nivelJuego"));
            Assert.False(jefe.QuedanFantasmasInterioresVivos);
            Assert.Equal(0f, Campo<cFondo2D>(jefe, "platillo").Fading);
        }
    }

    // Meteors: in a meteor level the meteors fall, and one that lands makes an energy wave there.
    [Fact]
    public void EnNivelDeMeteoritosCaenYAlAterrizarHacenUnaOnda()
    {
        using (cJuegoDePrueba juego = Jugar(h => h[0] = Nivel(cDefinicionNivel.cTipoNivel.Meteoritos, cTerrain2D.DE_DIA, new cDefFantasmas(0, 0, 0, 0, 0, 1, 0))))
        {
            List<cAnimation2D> meteoritos = juego.Logica<List<cAnimation2D>>("meteoritoList");
            List<cSpline> caminos = juego.Logica<List<cSpline>>("meteoritoSplineList");
            juego.Paso();
            // Heights are recorded after one step and are index-aligned with meteoritoList. Inside
            // the wait condition, i is set to the first spline whose EndState is true, and the
            // test pairs spline i with meteor i.
            List<float> alturas = meteoritos.ConvertAll(m => m.Position2D.Y);
            int i = -1;
            Assert.True(juego.PasoHasta(() => (i = caminos.FindIndex(c => c.EndState)) >= 0, 1500));
            // The landed meteor must have a smaller Y than its recorded start, and some visible
            // wave must sit within 1 unit of its X.
            Assert.True(meteoritos[i].Position2D.Y < alturas[i]);
            List<cOndaEnergiaTipo2> ondas = Campo<List<cOndaEnergiaTipo2>>(juego.Logica<cManejadorOndasEnergia>("manejadorOndasEnergia"), "OndaEnergiaList");
            Assert.Contains(ondas, o => o.Fading > 0 && Math.Abs(o.Position2D.X - meteoritos[i].Position2D.X) < 1);
        }
    }

    // Toxic clouds: a toxic ghost's death leaves a cloud that takes 5/N life every 0.5 s, only inside it.
    [Fact]
    public void LaNubeDelFantasmaToxicoQuitaVidaSoloDentro()
    {
        using (cJuegoDePrueba juego = Jugar(h => h[0] = Nivel(cDefinicionNivel.cTipoNivel.Normal, cTerrain2D.DE_DIA, new cDefFantasmas(0, 0, 0, 0, 1, 1, 0))))
        {
            cPlayer jugador = juego.Logica<cPlayer>("jugador");
            cFantasma2D toxico = juego.Logica<List<cFantasma2D>>("fantasmaList")[0];
            // The difficulty is read as object and converted, so the check does not depend on its
            // declared type.
            int dificultad = Convert.ToInt32(juego.Logica<object>("nivelDificultadActual"));
            Vector2 nube = new Vector2(1500, 1500);
            toxico.Position2D = nube;
            toxico.Matar();

            // Standing 400 to the side of the cloud for 60 steps leaves life at 100, which shows
            // the damage applies only inside the cloud.
            jugador.Position2D = nube + new Vector2(400, 0);
            juego.Paso(60);
            Assert.Equal(100f, jugador.PorcentajeVida);

            jugador.Position2D = nube;
            juego.Paso(45);
            // 5 / dificultad is integer division. At difficulty 5 each tick takes 1, and the two
            // ticks expected in 45 steps leave 98; at difficulty 2 each tick would take 2, leaving
            // 96.
            Assert.Equal(100f - 2 * (5 / dificultad), jugador.PorcentajeVida);
        }
    }

    // Night: a night level turns on the HUD's night layer; the next, day level turns it off.
    [Fact]
    public void LaCapaNocturnaSoloEnNivelesDeNoche()
    {
        using (cJuegoDePrueba juego = Jugar(h =>
        {
            h[0] = Nivel(cDefinicionNivel.cTipoNivel.Normal, cTerrain2D.DE_NOCHE, new cDefFantasmas(0, 0, 0, 0, 0, 1, 0));
            h[1] = Nivel(cDefinicionNivel.cTipoNivel.Normal, cTerrain2D.DE_DIA, new cDefFantasmas(0, 0, 0, 0, 0, 1, 0));
        }))
        {
            // The layer reference is read once and checked in both levels, so the same object must
            // be updated from one level to the next.
            cBasic2DObject capa = Campo<cBasic2DObject>(juego.Logica<cHud>("hudJugador"), "capaNocturna");
            juego.Paso(10);
            // In the night level the layer settles at 0.7 to three decimal places. Killing the
            // only ghost clears the level, and ten steps into the day level the layer must be at
            // 0.
            Assert.Equal(0.7f, capa.Fading, 3);

            juego.Logica<List<cFantasma2D>>("fantasmaList")[0].Matar();
            SiguienteNivel(juego);
            juego.Paso(10);
            Assert.Equal(0f, capa.Fading);
        }
    }
}
