/*
 * Drives one gamepad-controlled player character in a 2D scene. Each call to UpdateIA reads the
 * stick and buttons through GestionarEstadoNormal and turns them into a movement step, vacuum and
 * BFG shots, attacks and item use. ControlMovement then applies the step and starts a spline
 * bounce when the collision mask or a machine base is hit. Health, stamina, stun, death, two
 * mutually exclusive timed power-ups that pin health, toxic-cloud damage and hit feedback live in
 * timers and fields shared by these methods. Restore clears the per-frame input state at the end
 * of every living frame, and the avatar manager and shadow are synced last.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

public class cPlayer : cAnimation2D
{
    /// <summary>
    /// Queried once per living frame to see whether the player stands in an active toxic cloud.
    /// </summary>
    private cManejadorNubesToxicas manejadorNubesToxicas;

    /// <summary>
    /// Receives the "boing" popup spawned when a bounce starts.
    /// </summary>
    private cManejadorOnomatopeyas manejadorOnomatopeyas;

    /// <summary>
    /// The sprite starts on the "_haciaAbajo" texture with empty animation limits. Reset at the end
    /// replaces those limits with the idle range and places the player at pos, which is also stored
    /// as the portal respawn point.
    /// </summary>
    public cPlayer(cBase baseVariable, SceneNode mainNode, cManejadorOnomatopeyas manejadorOnomatopeyas, cManejadorNubesToxicas manejadorNubesToxicas, int playerIndex, string malla, string name, Vector2 pos, Vector2 sca)
        : base(baseVariable, mainNode, malla, name + "_haciaAbajo", new animLimits(0, 0, 0), pos, sca, 1, true)
    {
        namePersonaje = name;
        DictIndex = 1;
        this.manejadorOnomatopeyas = manejadorOnomatopeyas;
        this.manejadorNubesToxicas = manejadorNubesToxicas;
        numeroVidasPlayers = 3;
        posicionOriginalPortal = pos;
        activeChar = true;
        Fading = 0;
        // Collision mask checks sample Position2D shifted by this offset. Positive Y is up here
        // (stick up maps to "haciaArriba"), so the sample point sits 64 units below the position.
        desfaseColision = new Vector2(0, -64);
        // X is the idle speed that Restore resets to, Y the walking speed used by Move, and Z the
        // running speed chosen when the stick is pushed past 0.8.
        limitesVelocidad = new Vector3(0, 0.2f, 0.5f);
        velocidadActual = limitesVelocidad.X;
        seMueve = false;
        corre = false;
        ataca = false;
        activarItem = false;
        prefijoPosicionamiento = "haciaAbajo";
        direccionPersonaje = Vector2.Zero;
        mantenerDireccion = false;
        ultimaDireccionPersonaje = direccionPersonaje;
        ultimoPrefijoPosicionamiento = prefijoPosicionamiento;
        acumuladoMovimiento = Vector2.Zero;
        temporizadorAturdido = new cTimer(dBase);
        splineRebote = new cSpline(dBase);
        reboteActivado = false;
        temporizadorPorMuerte = new cTimer(dBase);
        // The ten frame ranges run back to back from 0 to 161 in a single sheet with no gaps or
        // overlaps. Changing one range means shifting its neighbours.
        animacionDispararAndando = new animLimits(0, 15, 20);
        animacionAndando = new animLimits(16, 31, 20);
        animacionDispararCorriendo = new animLimits(32, 56, 40);
        animacionCorriendo = new animLimits(57, 81, 40);
        animacionAtacando = new animLimits(82, 93, 40);
        animacionAturdido = new animLimits(94, 103, 20);
        animacionMuriendoDesintegrado = new animLimits(104, 122, 20);
        animacionMuriendoCayendo = new animLimits(123, 135, 20);
        animacionParadoDisparando = new animLimits(136, 148, 20);
        animacionParado = new animLimits(149, 161, 20);
        // Muerto and MuertoParaPuntuar compare AnimationLimits against this field. It therefore
        // needs a value before GestionarMuerte first picks a death animation.
        animacionMuriendoActivadaActual = animacionMuriendoDesintegrado;
        explosionado = false;
        aspirador = new cAspirador(dBase, dMainNode);
        aspirador.Active = true;
        manejadorDisparosBFG = new cDisparoBFG(dBase, dMainNode);
        splineMovimientoViolento = new cSpline(dBase);
        // All three control points are (1,1). The pull applied to a held target in
        // GestionarEstadoNormal is multiplied by the sampled point of this spline.
        splineMovimientoViolento.AddPoint2D(new Vector2(1, 1), false);
        splineMovimientoViolento.AddPoint2D(new Vector2(1, 1), false);
        splineMovimientoViolento.AddPoint2D(new Vector2(1, 1), true);
        // Baseline for hit detection: GestionarHudGolpeRecibido reacts whenever life falls below
        // this recorded value.
        ultimoPorcentajeVida = PorcentajeVida;
        hudGolpeRecibido = new cBasic2DObject(dBase, "rojo_a", new Vector2(512, -384), new Vector2(1024, 768), 15, true);
        hudGolpeRecibido.Fading = 0;
        movableTargetUltimo = null;
        fondoLlamaPoder = new cAnimation2D(dBase, dMainNode, defaultMalla, "LlamaPoder", new animLimits(0, 15, 15), cGenericMovable.POSICIONATOMARPORCULO2D, Scale2D, 1, true);
        fondoLlamaPoder.Fading = 0;
        temporizadorPlayersConLlamaPoder = new cTimer(dBase);
        // Life value that ActualizarLlamaPoder pins PorcentajeVida to while the flame power-up
        // runs. Whoever grants the power-up is expected to set it at that moment.
        vidaPlayersAntesDeLlamaPoderActivado = PorcentajeVida;
        fondoCampoDeFuerza = new cAnimation2D(dBase, dMainNode, defaultMalla, "CampoFuerza", new animLimits(0, 15, 15), cGenericMovable.POSICIONATOMARPORCULO2D, Scale2D, 1, true);
        fondoCampoDeFuerza.Fading = 0;
        fondoSombra = new cFondo2D(dBase, dMainNode, defaultMalla, "_PNG/sombraAvatar", cGenericMovable.POSICIONATOMARPORCULO2D, Scale2D, -1, false);
        fondoSombra.Fading = 0;
        temporizadorPlayersConCampoDeFuerza = new cTimer(dBase);
        vidaPlayersAntesDeCampoDeFuerzaActivado = PorcentajeVida;
        AnimationPlayOffset = 1;
        sonido_protagonistaAndando = new cSound(dBase, "sonido_protagonistaAndando");
        sonido_protagonistaCorriendo = new cSound(dBase, "sonido_protagonistaCorriendo");
        sonido_protagonistaAPuntoDeMorir = new cSound(dBase, "sonido_protagonistaAPuntoDeMorir");
        sonido_protagonistaDolorido1 = new cSound(dBase, "sonido_protagonistaDolorido1");
        sonido_protagonistaDolorido2 = new cSound(dBase, "sonido_protagonistaDolorido1");
        sonido_protagonistaGolpeando = new cSound(dBase, "sonido_protagonistaDolorido2");
        sonido_protagonistaMuerte_1 = new cSound(dBase, "sonido_protagonistaMuerte_1");
        sonido_protagonistaMuerte_2 = new cSound(dBase, "sonido_protagonistaMuerte_2");
        sonido_protagonistaRebotando = new cSound(dBase, "sonido_protagonistaRebotando");
        sonido_protagonistaSiendoGolpeado_1 = new cSound(dBase, "sonido_protagonistaSiendoGolpeado_1");
        sonido_protagonistaSiendoGolpeado_2 = new cSound(dBase, "sonido_protagonistaSiendoGolpeado_2");
        temporizadorAntesDePrimeraActualizacion = new cTimer(dBase);
        // Every sound's Play is gated on this timer reaching zero, and UpdateIA stops all sounds
        // while it is still running. Nothing is heard during the first half second.
        temporizadorAntesDePrimeraActualizacion.ActualTime = 0.5f;
        fondoAvisoHayQueRecargar = new cBasic2DObject(dBase, "avisoHayQueRecargar", new Vector2(240, -300), new Vector2(200, 200), 30, true);
        fondoAvisoHayQueRecargar.Fading = 0;
        // Called last because it touches the overlays, timers, splines and sounds created above.
        Reset();
    }

    /// <summary>
    /// When true, a hit on the pure red mask colour pushes the player toward the screen centre. The
    /// other collision cases push back against the last facing direction.
    /// </summary>
    private bool reboteEnBaseAEscenario = true;

    /// <summary>
    /// Starts facing down, matching the "_haciaAbajo" texture. It only changes when the stick gives
    /// a non-zero direction, so it always holds a usable aim for the vacuum and BFG shots.
    /// </summary>
    private Vector2 ultimaDireccionValidaPersonaje = new Vector2(0, -1);
    public Vector2 UltimaDireccionValidaPersonaje
    {
        get { return ultimaDireccionValidaPersonaje; }
    }

    private bool personajeEnPortal = true;
    /// <summary>
    /// Divisor for toxic-cloud damage in UpdateIA. It must be non-zero.
    /// </summary>
    private int nivelDificultadActual = 5;

    private int numeroVidasPlayers;
    private int puntosObtenidosEnJuego;
    public int PuntosObtenidosEnJuego
    {
        get { return puntosObtenidosEnJuego; }
        // Writes are dropped once the player counts as dead, so points cannot be gained during or
        // after the death sequence.
        set { if (!MuertoParaPuntuar()) { puntosObtenidosEnJuego = value; } }
    }

    private bool activarItem;
    public bool ActivarItem
    {
        // Reading consumes the flag: the first read after a LeftShoulder press returns true and
        // clears it, and later reads in the same frame return false.
        get
        {
            if (activarItem == true)
            {
                activarItem = false;
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public int NumeroVidasPlayers
    {
        get { return numeroVidasPlayers; }
        set { numeroVidasPlayers = value; }
    }

    public bool ActiveChar
    {
        get { return activeChar; }
        set { activeChar = value; }
    }

    private string namePersonaje;
    /// <summary>
    /// Vertical shift applied to the position handed to the avatar manager and to the shadow
    /// sprite.
    /// </summary>
    private Vector2 offsetAvatar = new Vector2(0, -35);

    private float velocidadActual;

    private Vector2 acumuladoMovimiento;
    private cSpline splineRebote;
    private bool reboteActivado;

    private Vector2 movimientoActual;
    private Vector2 PosicionAnterior;
    private Vector2 direccionReboteActual;

    protected Vector2 desfaseColision;

    private float reboteMaximo;
    private float alturaRebote;
    private Vector3 offsetRebote;
    private bool seMueve;
    private bool corre;
    private bool ataca;

    private bool force;
    private bool activeChar;

    private Vector2 tPos;
    private Vector2 destPos;
    private Vector2 cDir;
    private cSpline splineMovimientoViolento;

    private cTimer temporizadorAturdido;

    private string prefijoPosicionamiento;
    private Vector2 direccionPersonaje;

    private bool mantenerDireccion;
    private Vector2 ultimaDireccionPersonaje;
    private string ultimoPrefijoPosicionamiento;

    protected Vector3 limitesVelocidad;

    protected animLimits animacionParado;
    protected animLimits animacionAturdido;
    protected animLimits animacionAndando;
    protected animLimits animacionCorriendo;
    protected animLimits animacionAtacando;
    protected animLimits animacionMuriendoDesintegrado;
    protected animLimits animacionMuriendoCayendo;

    protected animLimits animacionParadoDisparando;
    protected animLimits animacionDispararAndando;
    protected animLimits animacionDispararCorriendo;

    private animLimits animacionMuriendoActivadaActual;

    private Vector2 posicionOriginalPortal;

    private bool disparando;

    private cTimer temporizadorPorMuerte;

    private cAspirador aspirador;

    private Vector2 offsetAspirador;
    private cDisparoBFG manejadorDisparosBFG;
    private bool explosionado;

    public bool Explosionado
    {
        get { return explosionado; }
        set { explosionado = value; }
    }

    private cBasic2DObject hudGolpeRecibido;
    private float ultimoPorcentajeVida;

    public Vector2 PosicionOriginalPortal
    {
        get { return posicionOriginalPortal; }
        set { posicionOriginalPortal = value; }
    }

    private cMovable3D movableTargetUltimo;

    public cMovable3D MovableTargetUltimo
    {
        get { return movableTargetUltimo; }
        set { movableTargetUltimo = value; }
    }

    cAnimation2D fondoLlamaPoder;
    cTimer temporizadorPlayersConLlamaPoder;

    /// <summary>
    /// Granting the flame power-up cancels any running force field by zeroing its timer. The two
    /// power-ups can never run at the same time.
    /// </summary>
    public float TiempoPlayersConLlamaPoder 
    {
        set 
        {
            temporizadorPlayersConLlamaPoder.ActualTime = value;
            temporizadorPlayersConCampoDeFuerza.ActualTime = 0;
        } 
    }

    public bool ConLlamaDePoder
    {
        // True for as long as the flame timer has time left. The timer only counts down inside
        // ActualizarLlamaPoder.
        get{return !temporizadorPlayersConLlamaPoder.GetZero();}
    }

    private float vidaPlayersAntesDeLlamaPoderActivado;

    public float VidaPlayersAntesDeLlamaPoderActivado
    {
        get { return vidaPlayersAntesDeLlamaPoderActivado; }
        set { vidaPlayersAntesDeLlamaPoderActivado = value; }
    }

    cAnimation2D fondoCampoDeFuerza;

    cTimer temporizadorPlayersConCampoDeFuerza;

    public float TiempoPlayersConCampoDeFuerza
    {
        set 
        {
            // Mirror of TiempoPlayersConLlamaPoder: starting the force field cancels the flame.
            temporizadorPlayersConCampoDeFuerza.ActualTime = value;
            temporizadorPlayersConLlamaPoder.ActualTime = 0;
        }   
    }

    private float vidaPlayersAntesDeCampoDeFuerzaActivado;

    public float VidaPlayersAntesDeCampoDeFuerzaActivado
    {
        get { return vidaPlayersAntesDeCampoDeFuerzaActivado; }
        set { vidaPlayersAntesDeCampoDeFuerzaActivado = value; }
    }

    public cBasic2DObject HudGolpeRecibido
    {
        get { return hudGolpeRecibido; }
    }

    cFondo2D fondoSombra;

    private bool rebotePorMascaraDeColorHaciaCentro;
    private bool rebotePorMascaraDeColorHaciaDireccionpersonaje;
    private bool reboteForzadoPorColisionManual;

    cBasic2DObject fondoAvisoHayQueRecargar;

    cTimer temporizadorAntesDePrimeraActualizacion;

    cSound sonido_protagonistaAndando;
    cSound sonido_protagonistaCorriendo;
    cSound sonido_protagonistaAPuntoDeMorir;
    cSound sonido_protagonistaDolorido1;
    cSound sonido_protagonistaDolorido2;
    cSound sonido_protagonistaGolpeando;
    cSound sonido_protagonistaMuerte_1;
    cSound sonido_protagonistaMuerte_2;
    cSound sonido_protagonistaRebotando;
    cSound sonido_protagonistaSiendoGolpeado_1;
    cSound sonido_protagonistaSiendoGolpeado_2;

    public cAspirador Aspirador
    {
        get { return aspirador; }
    }

    /// <summary>
    /// Stuns for a random 0.5 to 2 seconds, but only when no stun is already running. Repeated
    /// calls neither stack nor extend an ongoing stun.
    /// </summary>
    public void Aturdir()
    {
        if (temporizadorAturdido.ActualTime <= 0)
        {
            temporizadorAturdido.ActualTime = dBase.Randomizer.GetRandomFloat(0.5f, 2);
        }
    }

    /// <summary>
    /// Builds this frame's step as factor × speed × direction × FSpeed. Walking right with FSpeed f
    /// gives 1.5 × 0.2 × (1,0) × f = (0.3f, 0). Running gives 0.75f, and running with the flame
    /// gives 3 × 0.5 × f = 1.5f. Diagonal directions such as (1,1) are not normalised, so each axis
    /// moves at full speed. No step is added while attacking.
    /// </summary>
    private void Move()
    {

        if (!ataca)
        {

            float movementFactor = 1.5f;
            if (!corre)
            {
                // When not running, the speed is forced to walking speed. Running keeps the Z
                // speed set earlier in GestionarEstadoNormal.
                velocidadActual = limitesVelocidad.Y;
            }
            if (!temporizadorPlayersConLlamaPoder.GetZero())
            {
                movementFactor = 3;
            }
            movimientoActual = movementFactor * velocidadActual * direccionPersonaje * dBase.FSpeed;
            // Any leftover movement on an axis that receives new movement is dropped first, so
            // that axis is replaced rather than summed. An axis with no new input keeps its
            // leftover.
            if (acumuladoMovimiento.X != 0 && movimientoActual.X != 0)
            {
                acumuladoMovimiento.X = 0;
            }
            if (acumuladoMovimiento.Y != 0 && movimientoActual.Y != 0)
            {
                acumuladoMovimiento.Y = 0;
            }
            acumuladoMovimiento += movimientoActual;
            seMueve = true;

        }

    }

    /// <summary>
    /// While stunned, input is ignored. The stun animation plays and the stun timer counts down,
    /// the vacuum is reset, and the scale returns to normal in case a bounce was cut off
    /// mid-squash.
    /// </summary>
    private void GestionarAturdido()
    {
        AnimationLimits = animacionAturdido;
        dBase.manejadorAvatarJuego.tipoAnimacionAvatar = cAvatar.cTipoAnimacionAvatar.a_aturdido;
        temporizadorAturdido.Update();
        aspirador.Reset(false);
        Scale2D = new Vector2(originalScale.X, originalScale.Y);
    }

    /// <summary>
    /// Starts a knock-back opposite to dir, unless the player already counts as dead.
    /// </summary>
    public void ActivarRebote(Vector2 dir)
    {
        if (!MuertoParaPuntuar())
        {
            dBase.Input.NuevaVibracion(0.3f, false, 1.0f);
            // dir must be non-zero, because XNA's Normalize of a zero vector yields NaN
            // components.
            dir = Vector2.Normalize(dir);
            reboteMaximo = 30; alturaRebote = 1.05f;
            // For dir = (1,0) the control points are (0,0,1), (-15,0,1.55) and (-30,0,1). XY
            // pushes away from dir, and Z is later used as a scale factor, so the sprite grows to
            // about 1.55× at mid-bounce and returns to 1×.
            offsetRebote = new Vector3(-reboteMaximo * dir.X, -reboteMaximo * dir.Y, 1);
            splineRebote.Clear(); splineRebote.Restart();
            splineRebote.AddPoint(new Vector3(0, 0, 1), false);
            splineRebote.AddPoint(offsetRebote / 2 + new Vector3(0, 0, alturaRebote), false);
            splineRebote.AddPoint(offsetRebote, true);
            reboteActivado = true;
            if (temporizadorAntesDePrimeraActualizacion.GetZero())
            {
                sonido_protagonistaRebotando.Play();
            }
            manejadorOnomatopeyas.NuevaOnomatopeya(Position2D, "boing", cManejadorOnomatopeyas.cSonido.s_onomatopeyaGenerico, 40, 0);
            // Undoes the step that caused the collision and drops any leftover movement, so the
            // bounce starts from the last position that did not collide.
            Position2D = PosicionAnterior; acumuladoMovimiento = Vector2.Zero;
        }
    }

    /// <summary>
    /// Outside a bounce it does three things: picks the animation, avatar pose and footstep sound
    /// with priority attack, walk, run, shoot while standing, then idle; applies the accumulated
    /// step; and tests collisions. During a bounce it only plays the spline.
    /// </summary>
    private void ControlMovement(cTerrain2D terreno)
    {

        if (!reboteActivado)
        {
            if (ataca)
            {
                AnimationLimits = animacionAtacando;
                dBase.manejadorAvatarJuego.tipoAnimacionAvatar = cAvatar.cTipoAnimacionAvatar.a_atacando;
                dBase.Input.NuevaVibracion(0.1f, true, 0.2f);
                if (temporizadorAntesDePrimeraActualizacion.GetZero())
                {
                    sonido_protagonistaGolpeando.Play();
                }

                sonido_protagonistaAndando.Stop();
                sonido_protagonistaCorriendo.Stop();
            }
            else if (seMueve && !corre)
            {
                if (disparando)
                {
                    AnimationLimits = animacionDispararAndando;
                    dBase.manejadorAvatarJuego.tipoAnimacionAvatar = cAvatar.cTipoAnimacionAvatar.a_andandoDisparando;
                }
                else
                {
                    AnimationLimits = animacionAndando;
                    dBase.manejadorAvatarJuego.tipoAnimacionAvatar = cAvatar.cTipoAnimacionAvatar.a_andando;
                }
                if (temporizadorAntesDePrimeraActualizacion.GetZero())
                {
                    sonido_protagonistaAndando.Play();
                }
                sonido_protagonistaCorriendo.Stop();
            }
            else if (seMueve && corre)
            {
                if (disparando)
                {
                    AnimationLimits = animacionDispararCorriendo;
                    dBase.manejadorAvatarJuego.tipoAnimacionAvatar = cAvatar.cTipoAnimacionAvatar.a_corriendoDisparando;
                }
                else
                {
                    AnimationLimits = animacionCorriendo;
                    dBase.manejadorAvatarJuego.tipoAnimacionAvatar = cAvatar.cTipoAnimacionAvatar.a_corriendo;
                }

                sonido_protagonistaAndando.Stop();
                if (temporizadorAntesDePrimeraActualizacion.GetZero())
                {
                    sonido_protagonistaCorriendo.Play();
                }
            }
            else if (disparando)
            {
                AnimationLimits = animacionParadoDisparando;
                dBase.manejadorAvatarJuego.tipoAnimacionAvatar = cAvatar.cTipoAnimacionAvatar.a_paradoDisparando;

                sonido_protagonistaAndando.Stop();
                sonido_protagonistaCorriendo.Stop();
            }
            else
            {

                sonido_protagonistaAndando.Stop();
                sonido_protagonistaCorriendo.Stop();

                AnimationLimits = animacionParado;
                dBase.manejadorAvatarJuego.tipoAnimacionAvatar = cAvatar.cTipoAnimacionAvatar.a_parado;

            }

            // The pre-move position is saved so that ActivarRebote can restore it if this step
            // lands on a blocked spot.
            PosicionAnterior = Position2D;
            Position2D += acumuladoMovimiento;

            reboteForzadoPorColisionManual = false;
            // The ghost machine and ray machine bases block the player regardless of the mask
            // colour.
            if (terreno.IsInGhostMachineBase(Position2D) || terreno.IsInRayMachineBase(Position2D))
            {
                reboteForzadoPorColisionManual = true;
            }

            // The mask uses two red levels: 255 means bounce toward the centre, and 200 means
            // bounce back against the facing direction. The -1 alpha is passed through to the
            // lookup unchanged.
            rebotePorMascaraDeColorHaciaCentro = dBase.Utils.IsColorInCoordsInArrayOfTexture(terreno.MascaraColisionArray, new Vector4(255, 0, 0, -1), Position2D + desfaseColision, terreno.Scale2D);
            rebotePorMascaraDeColorHaciaDireccionpersonaje = dBase.Utils.IsColorInCoordsInArrayOfTexture(terreno.MascaraColisionArray, new Vector4(200, 0, 0, -1), Position2D + desfaseColision, terreno.Scale2D);
            if (rebotePorMascaraDeColorHaciaCentro || reboteForzadoPorColisionManual || rebotePorMascaraDeColorHaciaDireccionpersonaje)
            {
                if(reboteEnBaseAEscenario && !reboteForzadoPorColisionManual && rebotePorMascaraDeColorHaciaCentro)
                {
                    // (512,384) is the centre of the 1024×768 area used by the hit overlay. This
                    // vector points from the centre to the player, and ActivarRebote pushes
                    // opposite to it, so toward the centre.
                    direccionReboteActual = Vector2.Normalize(Position2D - new Vector2(512, 384));
                }
                else
                {
                    // The last direction that was not zero, so a player standing still (no input)
                    // bounces back the way he came in.
                    direccionReboteActual = ultimaDireccionPersonaje;
                }
                    ActivarRebote(direccionReboteActual);
                    return;
            }
        }
        else
        {
            if (!splineRebote.EndState)
            {
                // The spline's Z scales the sprite, and its XY sample is added to the position
                // every frame. The total travel is the sum of the samples over the bounce, not
                // just the 30-unit endpoint.
                Scale2D = splineRebote.GetActualPoint().Z * new Vector2(originalScale.X, originalScale.Y);
                Position2D += splineRebote.GetActualPoint2D();
                // The early return skips the rest of the method. No new step or collision test
                // happens until the spline finishes.
                splineRebote.UpdateUntilEnd(6);
                return;
            }
            else
            {
                // The frame in which the spline ends neither moves nor checks collisions. Normal
                // control resumes on the next call.
                reboteActivado = false;
            }
        }

    }

    public bool Atacando
    {
        get { return ataca; }
        set { ataca = value; }
    }

    public bool Quemando
    {
        get { return aspirador.Quemando; }
    }

    public void ResetAspiradorQuemando()
    {
        Aspirador.ResetAspiradorQuemando();
    }

    public void ResetAspiradorDisparando()
    {
        Aspirador.ResetAspiradorDisparando();
    }

    /// <summary>
    /// Runs at the end of every living frame, so direction, movement, running and held direction
    /// all last exactly one frame. The stick in GestionarEstadoNormal adds to direccionPersonaje
    /// and relies on it starting at zero.
    /// </summary>
    private void Restore()
    {
        direccionPersonaje = Vector2.Zero;
        acumuladoMovimiento = Vector2.Zero;
        seMueve = false;
        corre = false;
        mantenerDireccion = false;
        // An attack stays active until its animation reaches the end, so a single button press
        // plays the whole swing.
        if (GetEndState()) { ataca = false; }
        velocidadActual = limitesVelocidad.X;
    }

    /// <summary>
    /// Full respawn: life and stamina go to 100, power goes to 0, the player returns to the portal,
    /// bounces and power-ups are cancelled, the idle loop restarts, and all sounds stop.
    /// </summary>
    public void Reset()
    {

        hudGolpeRecibido.Fading = 0;

        PorcentajeVida = 100;
        PorcentajeResistencia = 100;
        ultimoPorcentajeVida = PorcentajeVida;
        explosionado = false;
        PorcentajePoder = 0;

        PutInPortal();

        aspirador.Reset(true);

        manejadorDisparosBFG.Reset();

        reboteActivado = false; splineRebote.Clear(); splineRebote.Restart();

        Scale2D = new Vector2(originalScale.X, originalScale.Y);
        AnimationLimits = animacionParado;
        dBase.manejadorAvatarJuego.tipoAnimacionAvatar = cAvatar.cTipoAnimacionAvatar.a_parado;
        RestartAtTheEnd = true;
        Restart();

        // The sprite is only visible when the character is active and the avatar is not in use.
        // With the avatar on, the avatar manager draws the player instead.
        if (active && !dBase.avatarActivo)
        {
            Fading = 1;
        }
        else
        {
            Fading = 0;
        }

        fondoLlamaPoder.Fading = 0;
        temporizadorPlayersConLlamaPoder.ActualTime = 0;
        vidaPlayersAntesDeLlamaPoderActivado = PorcentajeVida;
        fondoCampoDeFuerza.Fading = 0;
        temporizadorPlayersConCampoDeFuerza.ActualTime = 0;
        vidaPlayersAntesDeCampoDeFuerzaActivado = PorcentajeVida;
        fondoAvisoHayQueRecargar.Fading = 0;
        ActualizarAvatarYSombra();
        ResetSounds();
    }

    private void ResetSounds()
    {

        sonido_protagonistaAndando.Stop();
        sonido_protagonistaCorriendo.Stop();
        sonido_protagonistaAPuntoDeMorir.Stop();
        sonido_protagonistaDolorido1.Stop();
        sonido_protagonistaDolorido2.Stop();
        sonido_protagonistaGolpeando.Stop();
        sonido_protagonistaMuerte_1.Stop();
        sonido_protagonistaMuerte_2.Stop();
        sonido_protagonistaRebotando.Stop();
        sonido_protagonistaSiendoGolpeado_1.Stop();
        sonido_protagonistaSiendoGolpeado_2.Stop();
    }

    public void PutInPortal()
    {
        Position2D = posicionOriginalPortal;
    }

    /// <summary>
    /// Maps the 8-way direction to a texture suffix. Left-facing directions reuse the right-facing
    /// textures on a mirrored model. A zero direction matches no branch, so the previous suffix and
    /// last direction are kept.
    /// </summary>
    private void CalcularDireccion()
    {

        // When the held direction is used, the last non-zero direction replaces the current one,
        // and the previous suffix is reused.
        if (mantenerDireccion)
        {
            if (ultimaDireccionPersonaje != Vector2.Zero)
            {
                direccionPersonaje = ultimaDireccionPersonaje;
            }
            prefijoPosicionamiento = ultimoPrefijoPosicionamiento;
        }
        else if (direccionPersonaje == new Vector2(0, 1))
        {
            SetNormalModel();
            prefijoPosicionamiento = "haciaArriba";
        }
        else if (direccionPersonaje == new Vector2(0, -1))
        {
            SetNormalModel();
            prefijoPosicionamiento = "haciaAbajo";
        }
        else if (direccionPersonaje == new Vector2(-1, 0))
        {
            // (-1,0) uses the "haciaDerecha" texture mirrored. In the same way, (-1,1) mirrors
            // diagonal 1 and (-1,-1) mirrors diagonal 2.
            SetInverseModel();
            prefijoPosicionamiento = "haciaDerecha";
        }
        else if (direccionPersonaje == new Vector2(1, 0))
        {
            SetNormalModel();
            prefijoPosicionamiento = "haciaDerecha";
        }
        else if (direccionPersonaje == new Vector2(1, 1))
        {
            SetNormalModel();
            prefijoPosicionamiento = "haciaDiagonal1";
        }
        else if (direccionPersonaje == new Vector2(1, -1))
        {
            SetNormalModel();
            prefijoPosicionamiento = "haciaDiagonal2";
        }
        else if (direccionPersonaje == new Vector2(-1, -1))
        {
            SetInverseModel();
            prefijoPosicionamiento = "haciaDiagonal2";
        }
        else if (direccionPersonaje == new Vector2(-1, 1))
        {
            SetInverseModel();
            prefijoPosicionamiento = "haciaDiagonal1";
        }

        // Only a non-zero direction is remembered. This is the direction used for aiming shots and
        // for the fallback bounce.
        if (direccionPersonaje != Vector2.Zero)
        {
            ultimaDireccionPersonaje = direccionPersonaje;
        }
        ultimoPrefijoPosicionamiento = prefijoPosicionamiento;
    }

    public Vector2 UltimaDireccionPersonaje
    {
        get
        {
            return ultimaDireccionPersonaje;
        }
    }

    /// <summary>
    /// The player is in the portal only once the portal has fully faded in and the player is within
    /// half the portal's X scale of its centre. With a portal scale of 200, that means closer than
    /// 100 units.
    /// </summary>
    public bool InPortal(cTerrain2D terreno)
    {
        return terreno.FadingPortalPersonaje >= 1f && Math.Abs(Vector2.Distance(Position2D, terreno.PosicionPortalPersonaje)) < terreno.EscalaPortalPersonaje.X / 2; 
    }

    public void ActualizarLlamaPoder()
    {
        // Death cancels the flame at once, so the life pin below cannot revive a player at zero.
        if (PorcentajeVida <= 0) { temporizadorPlayersConLlamaPoder.ActualTime = 0; }

        if (!temporizadorPlayersConLlamaPoder.GetZero())
        {
            // While the flame runs, life is reset every frame to the value captured at activation,
            // which discards any damage taken in between.
            PorcentajeVida = VidaPlayersAntesDeLlamaPoderActivado;
            temporizadorPlayersConLlamaPoder.Update();
            fondoLlamaPoder.IncrementarFading(1);
        }
        else
        {
            fondoLlamaPoder.DecrementarFading(1);
        }

        // The overlay follows the player one RQG step above it while visible. It keeps animating
        // during fade-out and stops only once fully transparent.
        if (fondoLlamaPoder.Fading > 0)
        {
            fondoLlamaPoder.Position2D = Position2D;
            fondoLlamaPoder.RQG = RQG + 1;
            fondoLlamaPoder.Play();
            fondoLlamaPoder.Update();
        }
        else
        {
            fondoLlamaPoder.Stop();
        }
    }

    /// <summary>
    /// Same pattern as ActualizarLlamaPoder, applied to the force-field timer, its captured life
    /// value and its overlay.
    /// </summary>
    public void ActualizarCampoDeFuerza()
    {
        if (PorcentajeVida <= 0) { temporizadorPlayersConCampoDeFuerza.ActualTime = 0; }

        if (!temporizadorPlayersConCampoDeFuerza.GetZero())
        {
            PorcentajeVida = VidaPlayersAntesDeCampoDeFuerzaActivado;
            temporizadorPlayersConCampoDeFuerza.Update();
            fondoCampoDeFuerza.IncrementarFading(1);
        }
        else
        {
            fondoCampoDeFuerza.DecrementarFading(1);
        }

        if (fondoCampoDeFuerza.Fading > 0)
        {
            fondoCampoDeFuerza.Position2D = Position2D;
            fondoCampoDeFuerza.RQG = RQG + 1;
            fondoCampoDeFuerza.Play();
            fondoCampoDeFuerza.Update();
        }
        else
        {
            fondoCampoDeFuerza.Stop();
        }
    }

    /// <summary>
    /// Handles one frame of a player who is alive and not stunned. It reads the pad, builds the
    /// direction, chooses the vacuum offset, moves, and fires. It then updates facing and stamina,
    /// reads the attack and item buttons, resolves movement and collisions, and updates the vacuum.
    /// </summary>
    public void GestionarEstadoNormal(cPlayer jugador, int activePlayers, cTerrain2D terreno, cMovable3D target, cManejadorOndasEnergia manejadorOndasEnergia, List<cFantasma2D> fantasmaList)
    {
        // Checks whether the ray machine lies in the detection cone in front of the jugador
        // argument, out to the vacuum's maximum ray distance.
        bool maquinaRayosEnCono = dBase.Basics.EstaEnConoDeDeteccion(jugador.Position2D, terreno.RayMachine.Position2D, jugador.UltimaDireccionPersonaje, jugador.Aspirador.DistanciaMaximaRayo);
        bool disparoDebil, gestionarDisparoAspiradora;
        // Any face button or any trigger pressure counts as a fire request.
        disparoDebil = dBase.Input.GetGamepadState(true).Buttons.X == ButtonState.Pressed || dBase.Input.GetGamepadState(true).Buttons.Y == ButtonState.Pressed || dBase.Input.GetGamepadState(true).Buttons.A == ButtonState.Pressed || dBase.Input.GetGamepadState(true).Buttons.B == ButtonState.Pressed || dBase.Input.GetGamepadState(true).Triggers.Right > 0 || dBase.Input.GetGamepadState(true).Triggers.Left > 0;
        this.disparando = false;
        this.personajeEnPortal = InPortal(terreno);

        // Inside the portal, life is set back to the last recorded level, which undoes damage
        // taken there.
        if (this.personajeEnPortal) { this.PorcentajeVida = ultimoPorcentajeVida; }

        //Gestion de movimientos para poder ser o correr
        if (dBase.Input.GetGamepadState(true).ThumbSticks.Left.Length() >= 0.8f && !ataca && PorcentajeResistencia > 0) { velocidadActual = limitesVelocidad.Z; corre = true; }
        // Each stick axis contributes -1, 0 or +1 by sign alone. The direction is therefore one of
        // eight grid vectors or zero, and any small deflection counts.
        if (dBase.Input.GetGamepadState(true).ThumbSticks.Left.Y > 0) { direccionPersonaje += new Vector2(0, 1); }
        if (dBase.Input.GetGamepadState(true).ThumbSticks.Left.Y < 0) { direccionPersonaje += new Vector2(0, -1); }
        if (dBase.Input.GetGamepadState(true).ThumbSticks.Left.X < 0) { direccionPersonaje += new Vector2(-1, 0); }
        if (dBase.Input.GetGamepadState(true).ThumbSticks.Left.X > 0) { direccionPersonaje += new Vector2(1, 0); }

        if (direccionPersonaje != Vector2.Zero)
        {
            ultimaDireccionValidaPersonaje = direccionPersonaje;
        }

        bool seMuevePorEncimaDeLosRayos = false;
        

        // A diagonal aim, meaning both components are non-zero, selects the small diagonal vacuum
        // offset below.
        if (ultimaDireccionValidaPersonaje.X != 0 && ultimaDireccionValidaPersonaje.Y != 0)
        {
            seMuevePorEncimaDeLosRayos = true;
        }
        // The offsets override each other in order: 100 when running and moving, 40 when walking
        // or standing, 25 on a diagonal. With the avatar active, a diagonal and Y not pressed, the
        // offset becomes 0, or -100 when aiming down.
        offsetAspirador = new Vector2(100, 100);
        if (!corre || direccionPersonaje == Vector2.Zero)
        {
            offsetAspirador = new Vector2(40, 40);
        }
        if (seMuevePorEncimaDeLosRayos)
        {
            offsetAspirador = new Vector2(25, 25);
        }

        if (dBase.avatarActivo)
        {
            if (seMuevePorEncimaDeLosRayos)
            {
                if (dBase.Input.GetGamepadState(true).Buttons.Y != ButtonState.Pressed)
                {
                    offsetAspirador = new Vector2(0, 0);
                    if (ultimaDireccionValidaPersonaje.Y == -1)
                    {
                        offsetAspirador = new Vector2(-100, -100);
                    }
                }
            }
        }

        if (direccionPersonaje.X != 0 || direccionPersonaje.Y != 0)
        {
            Move();
        }


        // No shot is fired while the death sequence is finished, while attacking, or while
        // standing in the portal.
        if (!Muerto() && !ataca && !personajeEnPortal)
        {
            if (disparoDebil)
            {
                force = false;
                gestionarDisparoAspiradora = true;
                // When the ray machine is in the cone, the shot is dropped unless there is a
                // target, and with a target it is forced.
                if (maquinaRayosEnCono)
                {
                    if (target == null)
                    {
                        gestionarDisparoAspiradora = false;
                    }
                    else
                    {
                        force = true;
                    }
                }

                if (gestionarDisparoAspiradora && aspirador.NewDisparo(this, target, ultimaDireccionPersonaje, offsetAspirador, force))
                {
                    if (Aspirador.TipoRayo == cAspirador.cTipoRayo.rayoAzul || Aspirador.TipoRayo == cAspirador.cTipoRayo.rayoVerde || Aspirador.TipoRayo == cAspirador.cTipoRayo.rayoRojo)
                    {
                        if (target != null && target.Holdeable)
                        {
                            tPos = target.Position2D;
                            // The target is pulled toward the point at the ray's maximum length
                            // along the facing direction. With FSpeed 1 and a spline sample of
                            // (1,1), it closes 1% of the remaining gap each frame.
                            destPos = Position2D + (ultimaDireccionPersonaje * aspirador.EscalaMaximaRayo);
                            cDir = destPos - tPos;
                            target.Position2D = tPos + cDir * (dBase.FSpeed / 100) * splineMovimientoViolento.GetActualPoint2D();
                            
                            target.Holded = true;
                        }
                        else
                        {
                            // A non-holdable hit on the ray machine recharges the vacuum by 0.5
                            // per frame instead of moving it.
                            if (target == terreno.RayMachine)
                            {
                                aspirador.CargaRayos += 0.5f;
                            }
                        }
                        disparando = true;
                    }
                }

                // The fast and slow BFG shots start from the jugador argument's position and last
                // valid direction, not from this instance's.
                if (gestionarDisparoAspiradora && aspirador.DisparandoBFGRapido)
                {
                    manejadorDisparosBFG.NewDisparo(true, jugador.Position2D, jugador.UltimaDireccionValidaPersonaje);
                }
                if (gestionarDisparoAspiradora && aspirador.DisparandoBFGLento)
                {
                    manejadorDisparosBFG.NewDisparo(false, jugador.Position2D, jugador.UltimaDireccionValidaPersonaje);
                }
                if (manejadorDisparosBFG.ForzandoDisparando)
                {
                    disparando = true;
                }

                // The vacuum's firing state is cleared after every fire attempt, so each frame's
                // shot must be requested again.
                aspirador.ResetAspiradorDisparando();

            }

        }

        //Movimiento violento mediante spline
        splineMovimientoViolento.Update(20);
        // Facing is updated after Move has already used this frame's direction.
        CalcularDireccion();
        GestionarResistencia();
        // Move has already run, so an attack started here does not stop the step applied in
        // ControlMovement this frame. It blocks movement from the next frame until its animation
        // ends.
        if (dBase.Input.GetGamepadState(true).Buttons.RightShoulder == ButtonState.Pressed) { Atacando = true; }

        if (aspirador.Quemando)
        {
            disparando = true;
        }

        // The item flag is rebuilt from LeftShoulder every frame, so an unread press does not
        // carry over.
        activarItem = false;
        if (dBase.Input.GetGamepadState(true).Buttons.LeftShoulder == ButtonState.Pressed) { activarItem = true; }

        ControlMovement(terreno);
        aspirador.UpdateIA(terreno);
    }

    /// <summary>
    /// Stamina drains at FSpeed/300 while running without a power-up and at FSpeed/200 while
    /// attacking, and otherwise recovers at FSpeed/50. At equal FSpeed, recovery is six times
    /// faster than the running drain.
    /// </summary>
    private void GestionarResistencia()
    {
        if (corre && seMueve && temporizadorPlayersConCampoDeFuerza.ActualTime == 0 && temporizadorPlayersConLlamaPoder.ActualTime == 0)
        {
            PorcentajeResistencia -= dBase.FSpeed / 300;
        }
        else
        {
            if (ataca)
            {
                PorcentajeResistencia -= dBase.FSpeed / 200;
            }
            else
            {
                PorcentajeResistencia += dBase.FSpeed / 50;
            }
        }
        // Empty stamina forces a 3 to 6 second stun. Unlike Aturdir, this overwrites any stun
        // already running.
        if (PorcentajeResistencia <= 0)
        {
            temporizadorAturdido.ActualTime = dBase.Randomizer.GetRandomFloat(3, 6);
        }
    }

    /// <summary>
    /// Fully dead means no life, a death animation in place, and the 2-second death timer expired.
    /// GestionarEstadoNormal uses this to stop firing.
    /// </summary>
    public bool Muerto()
    {
        return PorcentajeVida <= 0 && AnimationLimits == animacionMuriendoActivadaActual && temporizadorPorMuerte.GetZero();
    }

    /// <summary>
    /// True from the moment life hits zero through the whole death animation. It blocks bounces and
    /// point changes earlier than Muerto does.
    /// </summary>
    public bool MuertoParaPuntuar()
    {
        return PorcentajeVida <= 0 || AnimationLimits == animacionMuriendoActivadaActual;
    }

    /// <summary>
    /// On the first dying frame it stops looping and picks one of the two death animations and
    /// sounds roughly evenly, then starts a 2-second timer. Later frames advance the animation
    /// until it ends, holding its last frame, while the timer counts down and the vacuum stays
    /// reset.
    /// </summary>
    private void GestionarMuerte()
    {
        if (AnimationLimits != animacionMuriendoDesintegrado && AnimationLimits != animacionMuriendoCayendo)
        {
            RestartAtTheEnd = false;
            if (dBase.Randomizer.GetRandomInt(0, 100) < 50)
            {
                animacionMuriendoActivadaActual = animacionMuriendoDesintegrado;
                if (temporizadorAntesDePrimeraActualizacion.GetZero())
                {
                    sonido_protagonistaMuerte_1.Play();
                }
            }
            else
            {
                animacionMuriendoActivadaActual = animacionMuriendoCayendo;
                if (temporizadorAntesDePrimeraActualizacion.GetZero())
                {
                    sonido_protagonistaMuerte_2.Play();
                }
            }
                AnimationLimits = animacionMuriendoActivadaActual;
            dBase.manejadorAvatarJuego.tipoAnimacionAvatar = cAvatar.cTipoAnimacionAvatar.a_muriendo;
            Restart();
            Play();
            temporizadorPorMuerte.ActualTime = 2;
        }
        // Advancing stops at the end state, so the sprite freezes on the final death frame instead
        // of restarting.
        if (!GetEndState())
        {
            Update();
        }

        temporizadorPorMuerte.Update();
        aspirador.Reset(false);
    }

    /// <summary>
    /// Fades the red hit overlay every frame and fires hit feedback when life has dropped since the
    /// last recorded value.
    /// </summary>
    private void GestionarHudGolpeRecibido()
    {
        hudGolpeRecibido.DecrementarFading(1);
        // During the initial muted half second, drops are not recorded. ultimoPorcentajeVida stays
        // high, so feedback fires once the delay ends.
        if (ultimoPorcentajeVida > PorcentajeVida && temporizadorAntesDePrimeraActualizacion.GetZero())
        {
            // Taking damage clears any stun. Each of the four pain sounds plays with about a 25%
            // chance.
            temporizadorAturdido.ActualTime = 0;
            if (dBase.Randomizer.GetRandomFloat(0, 100) < 50)
            {
                if (dBase.Randomizer.GetRandomFloat(0, 100) < 50)
                {
                    sonido_protagonistaDolorido1.Play();
                }
                else
                {
                    sonido_protagonistaDolorido2.Play();
                }
            }
            else
            {
                if (dBase.Randomizer.GetRandomFloat(0, 100) < 50)
                {
                    sonido_protagonistaSiendoGolpeado_1.Play();
                }
                else
                {
                    sonido_protagonistaSiendoGolpeado_2.Play();
                }
            }
            ultimoPorcentajeVida = PorcentajeVida;
            hudGolpeRecibido.Fading = 0.6f;


        }

        // This timer paces toxic-cloud damage in UpdateIA.
        TemporizadorEntreCambios.Update();
    }

    /// <summary>
    /// Hands the facing, offset position and draw order to the avatar manager.
    /// </summary>
    private void ActualizarAvatarYSombra()
    {
        dBase.manejadorAvatarJuego.avatarDireccion = UltimaDireccionValidaPersonaje;
        dBase.manejadorAvatarJuego.avatarPosition2D = Position2D + offsetAvatar;
        dBase.manejadorAvatarJuego.RQG = RQG;
        // With the avatar active, the player's own sprite is hidden and the shadow follows the
        // avatar one RQG below the vacuum. Otherwise the shadow is parked off the scene and made
        // invisible.
        if (dBase.avatarActivo)
        {
            Fading = 0;
            fondoSombra.Position2D = Position2D + offsetAvatar;
            fondoSombra.RQG = aspirador.RQG - 1;
            fondoSombra.Fading = 0.6f;
        }
        else
        {
            fondoSombra.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
            fondoSombra.RQG = -1;
            fondoSombra.Fading = 0;
        }
    }

    /// <summary>
    /// Per-frame entry point. An inactive character is only hidden. A living one runs cloud damage,
    /// normal or stunned handling, and Restore, while a dead one runs the death sequence. Shots,
    /// power-ups, hit feedback, draw order, the recharge warning, timers, bounds and avatar sync
    /// follow.
    /// </summary>
    public void UpdateIA(int nivelDificultadActual, cPlayer jugador, int activePlayers, cTerrain2D terreno, cMovable3D target, cManejadorOndasEnergia manejadorOndasEnergia, List<cFantasma2D> fantasmaList)
    {
        this.nivelDificultadActual = nivelDificultadActual;
        if (activeChar)
        {
            Aspirador.GestionarTipoRayo();
            if (PorcentajeVida > 0)
            {
                Play();
                Update();
                IncrementarFading(1);
                // The portal and either power-up cancel stuns and make the player immune to toxic
                // clouds.
                if (InPortal(terreno) || temporizadorPlayersConCampoDeFuerza.ActualTime > 0 || temporizadorPlayersConLlamaPoder.ActualTime > 0)
                {
                    temporizadorAturdido.ActualTime = 0;
                }
                else
                {
                    if (manejadorNubesToxicas.EstaEnAreaDeNubeToxicaActiva(Position2D) && TemporizadorEntreCambios.GetZero())
                    {
                        TemporizadorEntreCambios.ActualTime = 0.5f;
                        // Integer division: level 1 deals 5, level 2 deals 2, levels 3 to 5 deal
                        // 1, and level 6 or higher deals 0. A hit lands at most every 0.5 seconds.
                        PorcentajeVida -= 5/nivelDificultadActual;
                    }
                }

                if (temporizadorAturdido.GetZero())
                {
                    GestionarEstadoNormal(jugador, activePlayers, terreno, target, manejadorOndasEnergia, fantasmaList);
                }
                else
                {
                    GestionarAturdido();
                }
                // The warning sound plays below 20% life and stops as soon as life recovers.
                if(PorcentajeVida<20 && temporizadorAntesDePrimeraActualizacion.GetZero())
                { 
                    sonido_protagonistaAPuntoDeMorir.Play();
                }else
                {
                    sonido_protagonistaAPuntoDeMorir.Stop();
                }
                Restore();
                // The texture is rebuilt from the character name and the suffix chosen by
                // CalcularDireccion, for example name + "_haciaDiagonal1".
                BaseTextureName = namePersonaje + "_" + prefijoPosicionamiento;
            }
            else
            {
                GestionarMuerte();
            }
            // BFG projectiles keep updating while the player dies.
            manejadorDisparosBFG.UpdateIA(terreno, manejadorOndasEnergia, fantasmaList);

            ActualizarLlamaPoder();
            ActualizarCampoDeFuerza();
            GestionarHudGolpeRecibido();

            RQG = dBase.Basics.GetRQGInTerrain(Position2D, terreno);

            // The reload warning fades in while the vacuum has no ray charge and fades out
            // otherwise.
            if (Aspirador.CargaRayos <= 0f)
            {
                fondoAvisoHayQueRecargar.IncrementarFading(2);
            }
            else
            {
                fondoAvisoHayQueRecargar.DecrementarFading(2);
            }

        }
        else
        {
            Fading = 0;
        }

        // All sounds are stopped every frame until the initial half-second timer expires.
        if (!temporizadorAntesDePrimeraActualizacion.GetZero())
        {
            ResetSounds();           
        }
        temporizadorAntesDePrimeraActualizacion.Update();
        temporizadorInvencible.Update();
        aspirador.UpdateRQGEnBaseAPlayer(this);

        Vector2 nuevaPosicion = Position2D;
        // Each axis is checked separately: a coordinate beyond ±4500 snaps to ±2000 on that axis
        // only, so (5000, 100) becomes (2000, 100).
        if (Position2D.X < -4500)
        {
            nuevaPosicion.X = -2000;
        }
        if (Position2D.X > 4500)
        {
            nuevaPosicion.X = 2000;
        }
        if (Position2D.Y < -4500)
        {
            nuevaPosicion.Y = -2000;
        }
        if (Position2D.Y > 4500)
        {
            nuevaPosicion.Y = 2000;
        }
        Position2D = nuevaPosicion;

        ActualizarAvatarYSombra();

    }
    
}
