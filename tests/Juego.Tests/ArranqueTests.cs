/*
 * Drives the game through cJuegoDePrueba from launch. After ten steps it checks the back buffer
 * width, the debug text and that the logic has left loadLogos, then follows F6 and Escape input. A
 * separate test steps through the intro until the main menu shows its first entry.
 */
using Microsoft.Xna.Framework.Input;

public class ArranqueTests
{
    [Fact]
    public void ElJuegoArrancaDibujaYTerminaConEscape()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.Paso(10);
            Assert.Equal(1280, juego.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.True(juego.dBase.Debug_Text.Active);
            Assert.NotEqual("loadLogos", juego.EstadoLogico);
            Assert.False(juego.SalidaPedida);

            // F6 switches the aspect ratio once for each press, however long it is held.
            Assert.Equal(16f / 9f, juego.dBase.ManualAspectRatioValue);
            juego.MantenerTeclas(Keys.F6);
            juego.Paso(9);
            Assert.Equal(4f / 3f, juego.dBase.ManualAspectRatioValue);
            // The single step with no keys down is what lets the next F6 count as a new press and
            // flip the ratio back.
            juego.MantenerTeclas();
            juego.Paso();
            juego.MantenerTeclas(Keys.F6);
            juego.Paso(4);
            Assert.Equal(16f / 9f, juego.dBase.ManualAspectRatioValue);

            juego.MantenerTeclas(Keys.Escape);
            juego.Paso();
            Assert.True(juego.SalidaPedida);
        }
    }

    [Fact]
    public void DelIntroAlMenuPrincipal()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.HastaMenu();
            Assert.Equal("menuPrincipal_iniciar", juego.Logica<cFondo2D>("fondoMenuPrincipal").TextureName);
        }
    }
}
