using Microsoft.Xna.Framework.Input;

public class DeslicesTests
{
    // Game over: the dead player's lives are spent once, not on every frame of the game-over screen.
    [Fact]
    public void LasVidasNoBajanDuranteElGameOver()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.HastaMenu();
            juego.HastaJuego(true);
            cPlayer jugador = juego.Logica<cPlayer>("jugador");
            jugador.NumeroVidasPlayers = 1;
            jugador.PorcentajeVida = 0;
            Assert.True(juego.PasoHasta(() => juego.EstadoMenu == "gameOver", 600));
            juego.Paso(60);
            Assert.Equal(0, jugador.NumeroVidasPlayers);
        }
    }

    // After the ending there is nothing to go back to, and the next game starts on its first level.
    [Fact]
    public void TrasElFinalNoSeVuelveYLaSiguientePartidaEmpiezaEnSuPrimerNivel()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.HastaMenu();
            juego.HastaJuego(true);
            juego.Logica<cTimer>("temporizadorPartidaRestante").ActualTime = 0.05f;
            Assert.True(juego.PasoHasta(() => juego.EstadoMenu == "finalHistoria"));
            Assert.True(juego.PasoHasta(() => juego.Logica<cBasic2DObject>("fondoFinalHistoria").Fading >= 1));
            juego.Pulsar(Buttons.A);
            juego.EsperarMenu();

            juego.Pulsar(Buttons.B);
            Assert.Equal("iniciar", juego.EstadoMenu);
            Assert.Equal(-1, juego.dBase.save_ultimoPuntoDeJuego);

            juego.HastaJuego(true);
            juego.Paso(30);
            Assert.False(juego.Logica<bool>("pasarDeNivel"));
            Assert.Equal(0, juego.Logica<int>("nivelJuego"));
        }
    }

    // Back to game: the level card is the one of the level that is resumed.
    [Fact]
    public void LaVueltaAPartidaMuestraLaTarjetaDelNivelGuardado()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear(pagado: true))
        {
            juego.HastaMenu();
            juego.HastaJuego(false);
            juego.FijarLogica("nivelJuego", 6);
            juego.Logica<cBasic2DObject>("fondoGoodJob").Fading = 0.5f; // the points are saved under a result screen
            juego.Paso();
            juego.Logica<cBasic2DObject>("fondoGoodJob").Fading = 0;
            juego.Pulsar(Buttons.Start);
            Assert.True(juego.PasoHasta(() => juego.Logica<cBasic2DObject>("fondoPause").Fading >= 1));
            juego.Pulsar(Buttons.Start);
            juego.EsperarMenu();
            Assert.True(juego.PasoHasta(() => juego.Logica<cBasic2DObject>("fondoPause").Fading <= 0));

            juego.Pulsar(Buttons.B);
            Assert.True(juego.PasoHasta(() => juego.EstadoLogico == "levelTransition"));
            Assert.Equal(6, juego.Logica<int>("nivelJuego"));
            Assert.EndsWith("explicacion_nivel_2", juego.Logica<cBasic2DObject>("fondoExplicacionNivel").TextureName);
        }
    }
}
