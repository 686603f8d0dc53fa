extern alias juego;
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using PadDePrueba = juego::Microsoft.Xna.Framework.Input.GamePad;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test harness: the game built as Main builds it, stepped one 60 Hz frame at a time (Update then
/// Draw), with buttons held on the pad stand-in and private state read by reflection.
/// </summary>
public class cJuegoDePrueba : cJuego
{
    static readonly GameTime tiempoFrame = new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60));

    public static cJuegoDePrueba Crear(bool pagado = false)
    {
        Guide.IsTrialMode = !pagado;
        PadDePrueba.EstadoDePrueba = null;
        // The texture dictionary is static and outlives a game: each new game loads it again.
        typeof(cBase).GetField("textureDictionary", BindingFlags.NonPublic | BindingFlags.Static)
            .SetValue(null, new Dictionary<string, Microsoft.Xna.Framework.Graphics.Texture2D>());
        // A disposed game shuts OpenAL down without marking it so; the next game's wave bank needs
        // it started again.
        FieldInfo estadoSonido = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
        estadoSonido.SetValue(null, Enum.ToObject(estadoSonido.FieldType, 0));
        SoundEffect.Initialize();
        cJuegoDePrueba juego = new cJuegoDePrueba();
        juego.RunOneFrame();
        return juego;
    }

    public void Paso(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Update(tiempoFrame);
            Draw(tiempoFrame);
        }
    }

    public bool PasoHasta(Func<bool> condicion, int maxFrames = 3000)
    {
        for (int i = 0; i < maxFrames && !condicion(); i++)
        {
            Paso();
        }
        return condicion();
    }

    /// <summary>
    /// Holds the buttons (and the left stick) for some frames, or until a menu takes the press, then
    /// lets go. The menus read the pad once every 0.25 s, so the default hold is 16 frames.
    /// </summary>
    public void Pulsar(Buttons botones, int frames = 16, Vector2 stick = default(Vector2))
    {
        PadDePrueba.EstadoDePrueba = new GamePadState(new GamePadThumbSticks(stick, Vector2.Zero), new GamePadTriggers(0, 0),
            new GamePadButtons(botones),
            new GamePadDPad(Estado(botones, Buttons.DPadUp), Estado(botones, Buttons.DPadDown),
                            Estado(botones, Buttons.DPadLeft), Estado(botones, Buttons.DPadRight)));
        for (int i = 0; i < frames; i++)
        {
            Paso();
            // An accepted menu press locks the menu read (it comes back empty): let go then, so
            // the same press does not fire again in the next state.
            if (!dBase.Input.GetGamepadState(false).IsConnected)
            {
                break;
            }
        }
        PadDePrueba.EstadoDePrueba = null;
        Paso(20); // the menu read stays locked for a moment after an accepted press
    }

    static ButtonState Estado(Buttons botones, Buttons boton)
    {
        return (botones & boton) != 0 ? ButtonState.Pressed : ButtonState.Released;
    }

    public void MantenerTeclas(params Keys[] teclas)
    {
        typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static)
            .Invoke(null, new object[] { new List<Keys>(teclas) });
    }

    public bool SalidaPedida
    {
        get { return (bool)typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this); }
    }

    public T Logica<T>(string campo)
    {
        return (T)Campo(campo).GetValue(logica);
    }

    public void FijarLogica(string campo, object valor)
    {
        Campo(campo).SetValue(logica, valor);
    }

    public string EstadoLogico { get { return Logica<object>("logicState").ToString(); } }

    public string EstadoMenu { get { return Logica<object>("accionMenuPrincipal").ToString(); } }

    static FieldInfo Campo(string campo)
    {
        return typeof(cLogicaPNG).GetField(campo, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
    }

    public string EstadoLogos { get { return Logica<object>("estadosLogosJuego").ToString(); } }

    /// <summary>Waits until the story screen is up and its layer above has faded out.</summary>
    public void EsperarHistoria(string estado, string capaAnterior)
    {
        if (!PasoHasta(() => EstadoLogos == estado && Logica<cBasic2DObject>(capaAnterior).Fading <= 0))
            throw new Exception("no " + estado + ": " + EstadoLogos);
    }

    /// <summary>From the intro to the main menu, as a player: Start on the intro, B skips the story.</summary>
    public void HastaMenu()
    {
        if (!PasoHasta(() => EstadoLogos == "pidiendoStart" && Logica<cBasic2DObject>("fondoOscuro").Fading <= 0))
            throw new Exception("no intro: " + EstadoLogico);
        Pulsar(Buttons.Start);
        EsperarHistoria("mostrandoHistoria1", "fondoPedirStart");
        Pulsar(Buttons.B);
        EsperarMenu();
    }

    /// <summary>
    /// From the main menu into play: down to survivor when asked, A, B on the level card once it
    /// is fully shown, then waits for play.
    /// </summary>
    public void HastaJuego(bool survivor)
    {
        if (survivor)
        {
            Pulsar(Buttons.DPadDown);
        }
        Pulsar(Buttons.A);
        if (!PasoHasta(() => EstadoLogico == "levelTransition" && Logica<cBasic2DObject>("fondoExplicacionNivel").Fading >= 1))
            throw new Exception("no level card: " + EstadoLogico + " " + EstadoMenu);
        Pulsar(Buttons.B, 2);
        if (!PasoHasta(() => EstadoLogico == "updating" && EstadoMenu == "jugar"))
            throw new Exception("no play: " + EstadoLogico + " " + EstadoMenu);
    }

    public void EsperarMenu()
    {
        if (!PasoHasta(() => EstadoLogico == "mainMenu" && EstadoMenu == "iniciar"))
            throw new Exception("no menu: " + EstadoLogico + " " + EstadoMenu);
    }

    protected override void Dispose(bool disposing)
    {
        MantenerTeclas();
        PadDePrueba.EstadoDePrueba = null;
        base.Dispose(disposing);
    }
}
