using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// The active player's gamepad, polled once per frame by cBase.Update, plus the menu lock
/// (PushTime) and the vibration of both motors.
/// </summary>
public class cInput
{
    // Duración del bloqueo tras una pulsación aceptada en un menú, en segundos
    private const float TIEMPO_BLOQUEO_PULSACION = 0.25f;

    private cBase dBase;
    private PlayerIndex indicePlayerActual;

    private GamePadState last;
    private GamePadState current;
    private float tiempoBloqueo;

    // Motor izquierdo = baja frecuencia, motor derecho = alta frecuencia
    private float intensidadIzquierda;
    private float tiempoIzquierdo;
    private float intensidadDerecha;
    private float tiempoDerecho;

    /// <summary>
    /// Does no device work: cBase builds it before the graphics exist.
    /// </summary>
    public cInput(cBase baseVariable)
    {
        dBase = baseVariable;
        indicePlayerActual = PlayerIndex.One;
        last = new GamePadState();
        current = new GamePadState();
    }

    public PlayerIndex IndicePlayerActual
    {
        get { return indicePlayerActual; }
        set { indicePlayerActual = value; }
    }

    /// <summary>
    /// Polls the pad, counts down the menu lock and the vibration, and applies the motors.
    /// </summary>
    public void Update()
    {
        last = current;
        current = GamePad.GetState(indicePlayerActual);

        float segundos = dBase.FSpeed / 1000f;

        if (tiempoBloqueo > 0)
        {
            tiempoBloqueo -= segundos;
        }

        tiempoIzquierdo -= segundos;
        if (tiempoIzquierdo <= 0)
        {
            tiempoIzquierdo = 0;
            intensidadIzquierda = 0;
        }
        tiempoDerecho -= segundos;
        if (tiempoDerecho <= 0)
        {
            tiempoDerecho = 0;
            intensidadDerecha = 0;
        }

        GamePad.SetVibration(indicePlayerActual, intensidadIzquierda, intensidadDerecha);
    }

    /// <summary>
    /// true: this frame's state, for gameplay and held input. false: the menu read, which comes
    /// back empty while the lock started by PushTime runs.
    /// </summary>
    public GamePadState GetGamepadState(bool sinBloqueo)
    {
        if (!sinBloqueo && tiempoBloqueo > 0)
        {
            return new GamePadState();
        }
        return current;
    }

    /// <summary>
    /// Called after every accepted menu press, so a held button does not fire again next frame.
    /// </summary>
    public void PushTime()
    {
        tiempoBloqueo = TIEMPO_BLOQUEO_PULSACION;
    }

    /// <summary>
    /// Asks for a vibration of intensidad (0 to 1) for duracion seconds; motorIzquierdo picks the
    /// low-frequency motor. Each motor keeps the strongest request until its time runs out.
    /// </summary>
    public void NuevaVibracion(float intensidad, bool motorIzquierdo, float duracion)
    {
        if (motorIzquierdo)
        {
            if (tiempoIzquierdo <= 0 || intensidad > intensidadIzquierda)
            {
                intensidadIzquierda = intensidad;
                tiempoIzquierdo = duracion;
            }
            else if (intensidad == intensidadIzquierda && duracion > tiempoIzquierdo)
            {
                tiempoIzquierdo = duracion;
            }
        }
        else
        {
            if (tiempoDerecho <= 0 || intensidad > intensidadDerecha)
            {
                intensidadDerecha = intensidad;
                tiempoDerecho = duracion;
            }
            else if (intensidad == intensidadDerecha && duracion > tiempoDerecho)
            {
                tiempoDerecho = duracion;
            }
        }
    }

    /// <summary>
    /// True when the active player's pad is connected.
    /// </summary>
    public bool ThereIsControl()
    {
        return GamePad.GetState(indicePlayerActual).IsConnected;
    }
}
