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
