/*
 * Runs one enemy ghost: each UpdateIA call picks its facing texture, advances its animation state
 * machine, applies hold behaviour and movement AI, hides or respawns it, then tints it and sets
 * its RQG. Movement comes from splineMovimiento, a short route that the per-type planners rebuild
 * from the current position to a random, chased or fled-from point; the noHold branch copies the
 * route's current point into position2D. tipoFantasma selects texture, scale, planner, contact
 * damage, score and clips. Dying types pass through muriendo and then become muertoNormal or
 * muertoComoZombie. Outside callers kill or hurt the ghost through Matar, MatarConExplosion and
 * the Comprobar methods, and must set Holded again before each update for a hold to last, because
 * GestionarHoldMode clears it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Holds all state for one ghost; position2D, Scale2D, originalScale, AnimationLimits, Direction,
/// the holded flag and clip playback are inherited from the animation base class.
/// </summary>
public class cFantasma2D : cAnimation2D {
    /// <summary>
    /// Chosen afresh on every GestionarHoldMode call from the type and Holded: blue grows while
    /// held, green shrinks, red keeps its size and becomes holdedInMachine when captured near the
    /// ghost machine, and the other types stay noHold.
    /// </summary>
    public enum cHoldingMode { noHold, holdStaticSizeUp, holdToOriginSizeDown, holdToSateliteMantainSize, holdedInMachine }
    /// <summary>
    /// inhabilitado means out of play, hidden and parked; muertoNormal and muertoComoZombie are the
    /// types a ghost takes once its dying clip ends, zombies taking the latter.
    /// </summary>
    public enum cTipoFantasma { azul, rojo, verde, gordo, kamikaze, toxico, zombie1, zombie2, zombie3, muertoNormal, muertoComoZombie, inhabilitado }
    /// <summary>
    /// Each animLimits describes one clip; its first two values are the bounds that Reset draws a
    /// random starting frame from. The ranges are per type, so different types reuse the same
    /// numbers.
    /// </summary>
    animLimits animacionMovimientoMuertoNormal = new animLimits(0, 10, 20);
    /// <summary>
    /// A single-frame clip; GestionarAnimacionActiva turns looping off for muertoComoZombie, so the
    /// corpse stays on that frame.
    /// </summary>
    animLimits animacionMovimientoMuertoComoZombie = new animLimits(11, 11, 1);

    animLimits animacionMovimientoAzul = new animLimits(0, 10, 20);
    animLimits animacionAtacandoAzul = new animLimits(11, 21, 20);
    animLimits animacionMuriendoAzul = new animLimits(22, 32, 20);

    animLimits animacionMovimientoRojo = new animLimits(0, 10, 20);
    animLimits animacionAtacandoRojo = new animLimits(11, 21, 20);
    animLimits animacionMuriendoRojo = new animLimits(22, 32, 20);

    animLimits animacionMovimientoVerde = new animLimits(0, 10, 20);
    animLimits animacionAtacandoVerde = new animLimits(11, 21, 20);
    animLimits animacionMuriendoVerde = new animLimits(22, 32, 10);

    animLimits animacionMovimientoKamikaze = new animLimits(0, 10, 20);
    /// <summary>
    /// The kamikaze's attack and dying clips are shorter than those of the colored ghosts, ending
    /// at frames 20 and 29.
    /// </summary>
    animLimits animacionAtacandoKamikaze = new animLimits(11, 20, 20);
    animLimits animacionMuriendoKamikaze = new animLimits(21, 29, 20);

    animLimits animacionMovimientoGordo = new animLimits(0, 10, 20);
    animLimits animacionAtacandoGordo = new animLimits(11, 21, 20);
    animLimits animacionMuriendoGordo = new animLimits(22, 32, 10);

    animLimits animacionMovimientoToxico = new animLimits(0, 10, 20);
    animLimits animacionAtacandoToxico = new animLimits(11, 21, 20);
    animLimits animacionMuriendoToxico = new animLimits(22, 32, 10);

    /// <summary>
    /// Zombie clips are longer: the movement clip has twelve frames and the dying clip fourteen.
    /// </summary>
    animLimits animacionMovimientoZombie1 = new animLimits(0, 11, 20);
    animLimits animacionAtacandoZombie1 = new animLimits(12, 21, 20);
    animLimits animacionMuriendoZombie1 = new animLimits(22, 35, 10);

    animLimits animacionMovimientoZombie2 = new animLimits(0, 11, 20);
    animLimits animacionAtacandoZombie2 = new animLimits(12, 21, 20);
    animLimits animacionMuriendoZombie2 = new animLimits(22, 35, 10);

    animLimits animacionMovimientoZombie3 = new animLimits(0, 11, 20);
    animLimits animacionAtacandoZombie3 = new animLimits(12, 21, 20);
    animLimits animacionMuriendoZombie3 = new animLimits(22, 35, 10);

    /// <summary>
    /// Half-width of the square around the player in which a zombie may aim instead of at the
    /// player itself.
    /// </summary>
    float rangoDispersionZombies = 500.0f;
    /// <summary>
    /// Percent chance, compared against a roll in 0..100, that a zombie's new route aims at a
    /// scattered point rather than straight at the player.
    /// </summary>
    float probabilidadDispersion = 60.0f;

    /// <summary>
    /// Distance below which a held red ghost is captured by the terrain's ghost machine.
    /// </summary>
    const int DISTANCIA_MAXIMA_A_GHOST_MACHINE = 60;
    /// <summary>
    /// Number of numbered death and attack sound variants. Both lists are filled to this size, and
    /// Reset and the random pickers rely on the two lists having the same length.
    /// </summary>
    const int NUM_SONIDOS_MURIENDO_ATACANDO = 3;

    /// <summary>
    /// Base size taken from the constructor's sca; originalScale is rebuilt from it on every
    /// ActualizarTipoFantasma call.
    /// </summary>
    Vector3 escalaNormal;
    cPlayer jugador;
    cManejadorOndasEnergia manejadorOndasEnergia;
    cManejadorOnomatopeyas manejadorOnomatopeyas;
    cManejadorNubesToxicas manejadorNubesToxicas;

    cTipoFantasma tipoFantasma;
    /// <summary>
    /// moviendose, atacando and muriendo feed the priority state machine in
    /// GestionarAnimacionActiva: a dead type wins first, then muriendo, then atacando, then
    /// moviendose.
    /// </summary>
    bool moviendose = true;
    Vector3 directionActual;
    /// <summary>
    /// Facing part of the texture name: HaciaAbajo, HaciaArriba or HaciaDerecha. Leftward facing
    /// reuses HaciaDerecha together with the mirrored model.
    /// </summary>
    string sufijoDireccion;
    Vector2 randomPosicion;
    /// <summary>
    /// Working copy of Scale2D while GestionarHoldMode grows or shrinks it; it is written back at
    /// the end of that method.
    /// </summary>
    Vector2 escalaActual = new Vector2();
    /// <summary>
    /// Set at the start of every GestionarHoldMode call and cleared there only for holdedInMachine,
    /// so any other hold ends unless Holded is set again before the next call.
    /// </summary>
    bool resetHolded = false;

    /// <summary>
    /// Each cTimer is armed by writing ActualTime, is advanced by its Update calls and reports
    /// expiry through GetZero.
    /// </summary>
    cTimer temporizadorGolpeRecibido, temporizadorAtaqueSuicida, temporizadorParaCambioDeDireccion;
    /// <summary>
    /// The route the ghost follows. Most behaviours clear it, add a start point at position2D and
    /// an end point at a target, and ActualizarTipoFantasma then moves along it by
    /// velocidadMovimiento.
    /// </summary>
    cSpline splineMovimiento;

    List<cSound> sonido_fantasmaMuriendo = new List<cSound>();
    List<cSound> sonido_fantasmaAtacando = new List<cSound>();
    cSound sonido_fantasmaKamikazeAtacando, sonido_fantasmaRiendo, sonido_fantasmaDesplazandose;
    cSound sonidoZombie1, sonidoZombie2;

    /// <summary>
    /// Holds 5 only until the first UpdateIA overwrites it. Contact damage to the player is divided
    /// by it, and burn damage to zombies is multiplied by it.
    /// </summary>
    int nivelDificultadActual = 5;

    /// <summary>
    /// Gates route replanning: the planners rebuild the route only once this reaches zero, and hits
    /// and explosions set it so the current route is kept for a while.
    /// </summary>
    cTimer temporizadorActualizacion;
    cTimer temporizadorNuevoTipoFantasma;
    cHoldingMode holdingMode;
    /// <summary>
    /// Red tint used while temporizadorGolpeado runs; otherwise UpdateIA applies colorNormal.
    /// </summary>
    Vector3 colorGolpeado = new Vector3(1, 0, 0);
    Vector3 colorNormal = new Vector3(1, 1, 1);
    cTimer temporizadorGolpeado;
    /// <summary>
    /// Unit vector from the blast centre to the ghost, set by MatarConExplosion.
    /// </summary>
    Vector2 direccionOndaExpansiva;
    /// <summary>
    /// Set when a death spawns an energy wave; the Explosionado getter reports it once and clears
    /// it.
    /// </summary>
    bool explosionado;
    /// <summary>
    /// Distance passed to UpdateUntilEnd on each ActualizarTipoFantasma call; each planner sets its
    /// own range, and holds reset it to 1.
    /// </summary>
    float velocidadMovimiento;
    Vector2 direccionGolpeo;
    /// <summary>
    /// While this timer runs, the noHold branch stops copying the route point into position2D, so a
    /// knockback from a melee hit is not undone by the route.
    /// </summary>
    cTimer temporizadorBloqueoPorOtroMotivo;
    bool atacando, muriendo;
    /// <summary>
    /// Lets a ghost keep following its blast route while its dying clip plays; without it the
    /// noHold branch freezes dying ghosts in place.
    /// </summary>
    bool muertoPorExplosion;
    /// <summary>
    /// True from the moment a kamikaze launches its dash until it explodes or is reset; while set,
    /// the kamikaze does not plan a wander route.
    /// </summary>
    bool ataqueSuicidaIniciado;
    /// <summary>
    /// Cooldown of 10 started when the kamikaze attack sound plays; until it expires Atacar plays a
    /// generic attack sound instead.
    /// </summary>
    cTimer temporizadorAntesDeSiguienteYijaaa;
    Model inverseModel;

    /// <summary>
    /// Contact check between the ghost and the player, run by every planner after replanning.
    /// Touching means the player is within half the ghost's X scale; it starts the attack clip.
    /// Damage, a bounce away from the ghost and a 1.0 lock on the player's TemporizadorEntreCambios
    /// are applied only when that lock has expired, so ghosts touching at once hurt the player once
    /// per lock. Damage is an integer division of a type constant by nivelDificultadActual: at
    /// level 5 blue's 15 gives 3 and red's 5 gives 1; at level 6 red's 5 gives 0.
    /// </summary>
    void GestionarColisionConTarget(cPlayer objetoTarget) {
        // A null target, as passed by SetTipoFantasma, skips the whole check.
        if (objetoTarget != null) {
            if (muriendo) {
                return;
            }
            // Blue and green ghosts that are not at their original size, because a hold is
            // resizing them or they are still easing back, neither attack nor hurt.
            if ((tipoFantasma == cTipoFantasma.azul || tipoFantasma == cTipoFantasma.verde) && (this.escalaActual.X != originalScale.X || this.escalaActual.Y != originalScale.Y)) {
                return;
            }
            switch (tipoFantasma) {
                // Dead and disabled ghosts do nothing here.
                case cTipoFantasma.muertoNormal:
                case cTipoFantasma.muertoComoZombie:
                case cTipoFantasma.inhabilitado:
                    break;
                case cTipoFantasma.azul:
                    if (dBase.Basics.InRadius2D(objetoTarget.Position2D, position2D, this.Scale.X / 2.0f)) {
                        Atacar();
                        if (objetoTarget.TemporizadorEntreCambios.GetZero()) {
                            objetoTarget.TemporizadorEntreCambios.ActualTime = 1.0f;
                            objetoTarget.ActivarRebote(Vector2.Normalize(objetoTarget.Position2D - position2D));
                            objetoTarget.PorcentajeVida -= 15 / nivelDificultadActual;
                        }
                    }
                    break;
                case cTipoFantasma.kamikaze:
                    // The kamikaze explodes either when its dash timer has run out during an
                    // attack, or when the player comes within half its scale plus 50. Matar runs
                    // in both cases, but damage also needs the player inside that radius, so a
                    // dash that expires far away blows up without hurting anyone.
                    if ((atacando && temporizadorAtaqueSuicida.GetZero() && ataqueSuicidaIniciado) || (dBase.Basics.InRadius2D(objetoTarget.Position2D, position2D, this.Scale.X / 2.0f + 50.0f))) {
                        // Clears the dash state so the suicide planner does not treat the dash as
                        // still running.
                        atacando = false;
                        ataqueSuicidaIniciado = false;
                        temporizadorAtaqueSuicida.ActualTime = 0.0f;
                        Matar();
                        if (objetoTarget.TemporizadorEntreCambios.GetZero() && dBase.Basics.InRadius2D(objetoTarget.Position2D, position2D, this.Scale.X / 2.0f + 50.0f)) {
                            objetoTarget.TemporizadorEntreCambios.ActualTime = 1.0f;
                            objetoTarget.ActivarRebote(Vector2.Normalize(objetoTarget.Position2D - position2D));
                            objetoTarget.PorcentajeVida -= 20 / nivelDificultadActual;
                        }
                    }
                    break;
                case cTipoFantasma.toxico:
                    if (dBase.Basics.InRadius2D(objetoTarget.Position2D, position2D, this.Scale.X / 2.0f)) {
                        Atacar();
                        if (objetoTarget.TemporizadorEntreCambios.GetZero()) {
                            objetoTarget.TemporizadorEntreCambios.ActualTime = 1.0f;
                            objetoTarget.ActivarRebote(Vector2.Normalize(objetoTarget.Position2D - position2D));
                            objetoTarget.PorcentajeVida -= 10 / nivelDificultadActual;
                        }
                    }
                    break;
                case cTipoFantasma.zombie1:
                    if (dBase.Basics.InRadius2D(objetoTarget.Position2D, position2D, this.Scale.X / 2.0f)) {
                        Atacar();
                        if (objetoTarget.TemporizadorEntreCambios.GetZero()) {
                            objetoTarget.TemporizadorEntreCambios.ActualTime = 1.0f;
                            objetoTarget.ActivarRebote(Vector2.Normalize(objetoTarget.Position2D - position2D));
                            objetoTarget.PorcentajeVida -= 10 / nivelDificultadActual;
                        }
                    }
                    break;
                case cTipoFantasma.zombie2:
                    if (dBase.Basics.InRadius2D(objetoTarget.Position2D, position2D, this.Scale.X / 2.0f)) {
                        Atacar();
                        if (objetoTarget.TemporizadorEntreCambios.GetZero()) {
                            objetoTarget.TemporizadorEntreCambios.ActualTime = 1.0f;
                            objetoTarget.ActivarRebote(Vector2.Normalize(objetoTarget.Position2D - position2D));
                            objetoTarget.PorcentajeVida -= 10 / nivelDificultadActual;
                        }
                    }
                    break;
                case cTipoFantasma.zombie3:
                    if (dBase.Basics.InRadius2D(objetoTarget.Position2D, position2D, this.Scale.X / 2.0f)) {
                        Atacar();
                        if (objetoTarget.TemporizadorEntreCambios.GetZero()) {
                            objetoTarget.TemporizadorEntreCambios.ActualTime = 1.0f;
                            objetoTarget.ActivarRebote(Vector2.Normalize(objetoTarget.Position2D - position2D));
                            objetoTarget.PorcentajeVida -= 10 / nivelDificultadActual;
                        }
                    }
                    break;
                // Gordo hits as hard as the kamikaze: 20 divided by the level, so 4 at level 5.
                case cTipoFantasma.gordo:
                    if (dBase.Basics.InRadius2D(objetoTarget.Position2D, position2D, this.Scale.X / 2.0f)) {
                        Atacar();
                        if (objetoTarget.TemporizadorEntreCambios.GetZero()) {
                            objetoTarget.TemporizadorEntreCambios.ActualTime = 1.0f;
                            objetoTarget.ActivarRebote(Vector2.Normalize(objetoTarget.Position2D - position2D));
                            objetoTarget.PorcentajeVida -= 20 / nivelDificultadActual;
                        }
                    }
                    break;
                case cTipoFantasma.verde:
                    if (dBase.Basics.InRadius2D(objetoTarget.Position2D, position2D, this.Scale.X / 2.0f)) {
                        Atacar();
                        if (objetoTarget.TemporizadorEntreCambios.GetZero() && ((this.Scale2D.X >= originalScale.X))) {
                            objetoTarget.TemporizadorEntreCambios.ActualTime = 1.0f;
                            objetoTarget.ActivarRebote(Vector2.Normalize(objetoTarget.Position2D - position2D));
                            objetoTarget.PorcentajeVida -= 10 / nivelDificultadActual;
                        }
                    }
                    break;
                case cTipoFantasma.rojo:
                    if (dBase.Basics.InRadius2D(objetoTarget.Position2D, position2D, this.Scale.X / 2.0f)) {
                        Atacar();
                        if (objetoTarget.TemporizadorEntreCambios.GetZero()) {
                            objetoTarget.TemporizadorEntreCambios.ActualTime = 1.0f;
                            objetoTarget.ActivarRebote(Vector2.Normalize(objetoTarget.Position2D - position2D));
                            objetoTarget.PorcentajeVida -= 5 / nivelDificultadActual;
                        }
                    }
                    break;
                default:
                    System.Console.WriteLine("Fantasmas sin tipo definido");
                    break;
            }
        }
    }

    /// <summary>
    /// Starts the ghost parked at cGenericMovable.POSICIONATOMARPORCULO2D with the blue downward
    /// texture and an empty clip, then builds timers, a starting route and sounds. Reset must run
    /// last, because it writes to the timers and stops the sounds created here.
    /// </summary>
    public cFantasma2D(cBase baseVariable, SceneNode mainNode, cPlayer jugador, cManejadorOndasEnergia manejadorOndasEnergia, cManejadorOnomatopeyas manejadorOnomatopeyas, cManejadorNubesToxicas manejadorNubesToxicas, Vector2 sca, bool dictionary) : base(baseVariable, mainNode, "Otras/planoNormal", "FantasmaAzul_HaciaAbajo", new animLimits(0, 0, 0), cGenericMovable.POSICIONATOMARPORCULO2D, sca, 1, dictionary) {
        this.jugador = jugador;
        this.escalaNormal = new Vector3(sca.X, sca.Y, 1.0f);
        DictIndex = 2;
        this.manejadorOndasEnergia = manejadorOndasEnergia;
        this.manejadorOnomatopeyas = manejadorOnomatopeyas;
        this.manejadorNubesToxicas = manejadorNubesToxicas;

        sufijoDireccion = "HaciaAbajo";

        // A new ghost is disabled; it enters play only through SetTipoFantasma.
        tipoFantasma = cTipoFantasma.inhabilitado;
        holdingMode = cHoldingMode.noHold;

        temporizadorGolpeRecibido = new cTimer(dBase);
        temporizadorAtaqueSuicida = new cTimer(dBase);
        temporizadorParaCambioDeDireccion = new cTimer(dBase);
        temporizadorGolpeado = new cTimer(dBase);
        velocidadMovimiento = 1.0f;
        splineMovimiento = new cSpline(dBase);
        // Starting route: a loop of total length 1000 whose last point repeats the first.
        splineMovimiento.TotalLength = 1000;

        splineMovimiento.AddPoint(new Vector3(512.0f, -184.0f, 0.0f));
        splineMovimiento.AddPoint(new Vector3(112.0f, -384.0f, 0.0f));
        splineMovimiento.AddPoint(new Vector3(512.0f, -584.0f, 0));
        splineMovimiento.AddPoint(new Vector3(812.0f, -384.0f, 0.0f));
        splineMovimiento.AddPoint(new Vector3(512.0f, -184.0f, 0), true);

        // Advances the route by a random amount up to its total length, so ghosts built together
        // do not start on the same spot.
        splineMovimiento.Update(dBase.Randomizer.GetRandomFloat(0.0f, splineMovimiento.TotalLength));

        temporizadorNuevoTipoFantasma = new cTimer(dBase);
        temporizadorNuevoTipoFantasma.ActualTime = dBase.Randomizer.GetRandomFloat(2.0f, 6.0f);

        temporizadorActualizacion = new cTimer(dBase);
        // A random start of 0 to 0.5 spreads the first replanning of each ghost over different
        // updates.
        temporizadorActualizacion.ActualTime = dBase.Randomizer.GetRandomFloat(0.0f, 0.5f);

        explosionado = false;
        temporizadorAntesDeSiguienteYijaaa = new cTimer(dBase);

        temporizadorBloqueoPorOtroMotivo = new cTimer(dBase);
        inverseModel = dBase.ContentManager.Load<Model>(dBase.MeshPrefix + defaultMallaInvertida);

        // Loads sonido_fantasmaMuriendo_1..3 and sonido_fantasmaAtacando_1..3; the names are built
        // from i + 1.
        for (int i = 0; i < NUM_SONIDOS_MURIENDO_ATACANDO; ++i) {
            sonido_fantasmaMuriendo.Add(new cSound(dBase, "sonido_fantasmaMuriendo_" + (i + 1)));
            sonido_fantasmaAtacando.Add(new cSound(dBase, "sonido_fantasmaAtacando_" + (i + 1)));
        }

        sonido_fantasmaKamikazeAtacando = new cSound(dBase, "sonido_fantasmaKamikazeAtacando");
        sonido_fantasmaRiendo = new cSound(dBase, "sonido_fantasmaRiendo");
        sonido_fantasmaDesplazandose = new cSound(dBase, "sonido_fantasmaDesplazandose");
        sonidoZombie1 = new cSound(dBase, "sonidoZombie1");
        sonidoZombie2 = new cSound(dBase, "sonidoZombie2");

        Reset(false);
    }

    public bool EsTipoFantasmaZombie {
        get {
            return tipoFantasma == cTipoFantasma.zombie1 || tipoFantasma == cTipoFantasma.zombie2 || tipoFantasma == cTipoFantasma.zombie3;
        }
    }

    /// <summary>
    /// Only the final dead types count; a ghost still playing its dying clip does not.
    /// </summary>
    public bool EsTipoFantasmaMuerto {
        get {
            return tipoFantasma == cTipoFantasma.muertoNormal || tipoFantasma == cTipoFantasma.muertoComoZombie;
        }
    }

    /// <summary>
    /// Uniform point in the square from -4096 to 4096 on both axes. A ghost that ends up beyond
    /// 4000 on either axis is moved by GestionarInhabilitadoOFueraDeRango to another roll.
    /// </summary>
    Vector2 GetRandomPositionForGhost() {
        return new Vector2(-4096 + dBase.Randomizer.GetRandomFloat(0.0f, 8192.0f), 4096.0f - dBase.Randomizer.GetRandomFloat(0.0f, 8192.0f));
    }

    public void GestionarAnimacionResurreccion() {
    }

    /// <summary>
    /// Flings the ghost away from an explosion and usually kills it. Disabled, dead and kamikaze
    /// ghosts are ignored. The route becomes a straight segment from the current position to a
    /// point 200 to 400 further along the blast direction. It is followed at speed 7 to 15, far
    /// above the wandering speed of 0.03 to 0.1, and replanning is held off by setting
    /// temporizadorActualizacion to 5.
    /// </summary>
    public void MatarConExplosion(Vector2 explosionPosition) {
        if (tipoFantasma != cTipoFantasma.inhabilitado && !this.EsTipoFantasmaMuerto && tipoFantasma != cTipoFantasma.kamikaze) {
            direccionOndaExpansiva = Vector2.Normalize(position2D - explosionPosition);
            splineMovimiento.Restart();
            splineMovimiento.Clear();
            splineMovimiento.AddPoint2D(position2D, false);
            splineMovimiento.AddPoint2D(position2D + dBase.Randomizer.GetRandomFloat(200.0f, 400.0f) * direccionOndaExpansiva, true);
            // Makes the noHold branch keep copying the route point into position2D while the dying
            // clip plays, so the ghost is seen flying.
            this.muertoPorExplosion = true;
            temporizadorActualizacion.ActualTime = 5.0f;
            velocidadMovimiento = dBase.Randomizer.GetRandomFloat(7.0f, 15.0f);
            // A roll above 10 in 0..100 kills, about 90 percent of the time; otherwise the ghost
            // is only pushed and keeps its type.
            if (dBase.Randomizer.GetRandomFloat(0.0f, 100.0f) > 10.0f) {
                Matar();
            }
        }
    }

    /// <summary>
    /// Starts a ghost's death; ghosts already dying or dead are ignored. It sets muriendo, selects
    /// the dying clip and triggers the type's side effect: an energy wave for blue, kamikaze and
    /// gordo, or a toxic cloud for toxico. It then adds the points and restarts the clip.
    /// GestionarAnimacionActiva turns the ghost into a dead type when that clip ends. Points: blue
    /// 1, green 5, red 10, toxic and zombies 15, kamikaze 20, gordo 25.
    /// </summary>
    public void Matar() {
        if (!muriendo && !this.EsTipoFantasmaMuerto) {
            muriendo = true;
            // Stops any dash timer so the dying ghost no longer counts as dashing.
            temporizadorAtaqueSuicida.ActualTime = 0.0f;
            switch (tipoFantasma) {
                case cTipoFantasma.azul:
                    AnimationLimits = animacionMuriendoAzul;
                    manejadorOndasEnergia.NuevaOndaEnergia(position2D, "explosionNuclear");
                    explosionado = true;
                    bool mostrarPuntosAzul = false;
                    // The points are added regardless; MuertoParaPuntuar decides only whether the
                    // floating score text is shown.
                    if (!this.jugador.MuertoParaPuntuar()) {
                        mostrarPuntosAzul = true;
                    }
                    jugador.PuntosObtenidosEnJuego += 1;
                    if (mostrarPuntosAzul) {
                        manejadorOnomatopeyas.NuevaOnomatopeya(position2D, "1_punto", cManejadorOnomatopeyas.cSonido.s_1Puntos, 100);
                    }
                    break;
                case cTipoFantasma.rojo:
                    AnimationLimits = animacionMuriendoRojo;
                    bool mostrarPuntosRojo = false;
                    if (!this.jugador.MuertoParaPuntuar()) {
                        mostrarPuntosRojo = true;
                    }
                    jugador.PuntosObtenidosEnJuego += 10;
                    if (mostrarPuntosRojo) {
                        manejadorOnomatopeyas.NuevaOnomatopeya(position2D, "10_puntos", cManejadorOnomatopeyas.cSonido.s_10Puntos, 100);
                    }
                    break;
                case cTipoFantasma.verde:
                    AnimationLimits = animacionMuriendoVerde;
                    // Green snaps back to its original size, since a hold may have shrunk it.
                    Scale2D = new Vector2(originalScale.X, originalScale.Y);
                    bool mostrarPuntosVerde = false;
                    if (!this.jugador.MuertoParaPuntuar()) {
                        mostrarPuntosVerde = true;
                    }
                    jugador.PuntosObtenidosEnJuego += 5;
                    if (mostrarPuntosVerde) {
                        manejadorOnomatopeyas.NuevaOnomatopeya(position2D, "5_puntos", cManejadorOnomatopeyas.cSonido.s_5Puntos, 100);
                    }
                    break;
                case cTipoFantasma.kamikaze:
                    AnimationLimits = animacionMuriendoKamikaze;
                    this.manejadorOndasEnergia.NuevaOndaEnergia(position2D, "explosionNuclear");
                    explosionado = true;
                    bool mostrarPuntosKamikaze = false;
                    if (!this.jugador.MuertoParaPuntuar()) {
                        mostrarPuntosKamikaze = true;
                    }
                    jugador.PuntosObtenidosEnJuego += 20;
                    if (mostrarPuntosKamikaze) {
                        manejadorOnomatopeyas.NuevaOnomatopeya(position2D, "20_puntos", cManejadorOnomatopeyas.cSonido.s_20Puntos, 100);
                    }
                    break;
                case cTipoFantasma.gordo:
                    AnimationLimits = animacionMuriendoGordo;
                    // Gordo's energy wave is created with an extra false argument, unlike those of
                    // blue and kamikaze.
                    this.manejadorOndasEnergia.NuevaOndaEnergia(position2D, "explosionNuclear", false);
                    explosionado = true;
                    bool mostrarPuntosGordo = false;
                    if (!this.jugador.MuertoParaPuntuar()) {
                        mostrarPuntosGordo = true;
                    }
                    jugador.PuntosObtenidosEnJuego += 25;
                    if (mostrarPuntosGordo) {
                        manejadorOnomatopeyas.NuevaOnomatopeya(position2D, "25_puntos", cManejadorOnomatopeyas.cSonido.s_25Puntos, 100);
                    }
                    break;
                case cTipoFantasma.toxico:
                    AnimationLimits = animacionMuriendoToxico;
                    this.manejadorNubesToxicas.NuevaNubeToxica(this.Position2D);
                    bool mostrarPuntosToxico = false;
                    if (!this.jugador.MuertoParaPuntuar()) {
                        mostrarPuntosToxico = true;
                    }
                    jugador.PuntosObtenidosEnJuego += 15;
                    if (mostrarPuntosToxico) {
                        manejadorOnomatopeyas.NuevaOnomatopeya(position2D, "15_puntos", cManejadorOnomatopeyas.cSonido.s_15Puntos, 100);
                    }
                    break;
                case cTipoFantasma.zombie1:
                    AnimationLimits = animacionMuriendoZombie1;
                    bool mostrarPuntosZombie1 = false;
                    if (!this.jugador.MuertoParaPuntuar()) {
                        mostrarPuntosZombie1 = true;
                    }
                    jugador.PuntosObtenidosEnJuego += 15;
                    if (mostrarPuntosZombie1) {
                        // Zombie score text appears 500 above the ghost's position.
                        manejadorOnomatopeyas.NuevaOnomatopeya(position2D + new Vector2(0.0f, 500.0f), "15_puntos", cManejadorOnomatopeyas.cSonido.s_15Puntos, 100);
                    }
                    break;
                case cTipoFantasma.zombie2:
                    AnimationLimits = animacionMuriendoZombie2;
                    bool mostrarPuntosZombie2 = false;
                    if (!this.jugador.MuertoParaPuntuar()) {
                        mostrarPuntosZombie2 = true;
                    }
                    jugador.PuntosObtenidosEnJuego += 15;
                    if (mostrarPuntosZombie2) {
                        manejadorOnomatopeyas.NuevaOnomatopeya(position2D + new Vector2(0.0f, 500.0f), "15_puntos", cManejadorOnomatopeyas.cSonido.s_15Puntos, 100);
                    }
                    break;
                case cTipoFantasma.zombie3:
                    AnimationLimits = animacionMuriendoZombie3;
                    bool mostrarPuntosZombie3 = false;
                    if (!this.jugador.MuertoParaPuntuar()) {
                        mostrarPuntosZombie3 = true;
                    }
                    jugador.PuntosObtenidosEnJuego += 15;
                    if (mostrarPuntosZombie3) {
                        manejadorOnomatopeyas.NuevaOnomatopeya(position2D + new Vector2(0.0f, 500.0f), "15_puntos", cManejadorOnomatopeyas.cSonido.s_15Puntos, 100);
                    }
                    break;
                case cTipoFantasma.muertoNormal:
                    AnimationLimits = animacionMovimientoMuertoNormal;
                    break;
                case cTipoFantasma.muertoComoZombie:
                    AnimationLimits = animacionMovimientoMuertoComoZombie;
                    break;
                case cTipoFantasma.inhabilitado:
                    break;
            }
            // Plays the newly chosen dying clip from its beginning.
            Restart();
        }
    }

    /// <summary>
    /// Read-once flag: true on the first read after a death that spawned an energy wave, then false
    /// until another such death.
    /// </summary>
    public bool Explosionado {
        get {
            if (this.explosionado) {
                this.explosionado = false;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Overwritten on every GestionarHoldMode call, so a value set from outside lasts only until
    /// the next update.
    /// </summary>
    public cHoldingMode HoldingMode {
        get {
            return holdingMode;
        }
        set {
            holdingMode = value;
        }
    }

    /// <summary>
    /// Compares the type, except that while muriendo and a dead type hold at once it matches
    /// whatever type is asked for.
    /// </summary>
    public bool EsTipoFantasma(cTipoFantasma tipo) {
        if (muriendo && EsTipoFantasmaMuerto) {
            return true; 
        }
        return tipoFantasma == tipo;
    }

    /// <summary>
    /// Applies the type's per-update properties, then runs its planner and advances the route.
    /// holdeable is true only for blue, red and green. originalScale is derived again on every
    /// call, so zombie types and muertoComoZombie are 1.5 times escalaNormal; sca (100, 100) gives
    /// (150, 150). The texture name joins the type prefix and sufijoDireccion, as in
    /// FantasmaRojo_HaciaArriba.
    /// </summary>
    void ActualizarTipoFantasma(cPlayer objetoTarget) {
        // Red uses the chase-when-near planner, green the flee planner, gordo always chases,
        // kamikaze dashes, zombies chase with scatter, and blue, toxic and muertoNormal wander.
        switch (tipoFantasma) {
            case cTipoFantasma.azul:
                holdeable = true;
                originalScale = escalaNormal;
                BaseTextureName = "FantasmaAzul_" + sufijoDireccion;
                ActualizarTipoFantasmaNormal(objetoTarget);
                break;
            case cTipoFantasma.rojo:
                holdeable = true;
                originalScale = escalaNormal;
                BaseTextureName = "FantasmaRojo_" + sufijoDireccion;
                ActualizarTipoFantasmaBipolar(objetoTarget);
                break;
            case cTipoFantasma.verde:
                holdeable = true;
                originalScale = escalaNormal;
                BaseTextureName = "FantasmaVerde_" + sufijoDireccion;
                ActualizarTipoFantasmaHuidizo(objetoTarget);
                break;
            case cTipoFantasma.gordo:
                holdeable = false;
                originalScale = escalaNormal;
                BaseTextureName = "FantasmaGordo_" + sufijoDireccion;
                ActualizarTipoFantasmaAgresivo(objetoTarget);
                break;
            case cTipoFantasma.kamikaze:
                holdeable = false;
                originalScale = escalaNormal;
                BaseTextureName = "FantasmaKamikaze_" + sufijoDireccion;
                ActualizarTipoFantasmaSuicida(objetoTarget);
                break;
            case cTipoFantasma.toxico:
                holdeable = false;
                originalScale = escalaNormal;
                BaseTextureName = "FantasmaToxico_" + sufijoDireccion;
                ActualizarTipoFantasmaNormal(objetoTarget);
                break;
            case cTipoFantasma.zombie1:
                holdeable = false;
                originalScale = new Vector3(1.5f * escalaNormal.X, 1.5f * escalaNormal.Y, 1.0f);
                BaseTextureName = "FantasmaZombie1_" + sufijoDireccion;
                ActualizarTipoFantasmaZombie(objetoTarget);
                break;
            case cTipoFantasma.zombie2:
                holdeable = false;
                originalScale = new Vector3(1.5f * escalaNormal.X, 1.5f * escalaNormal.Y, 1.0f);
                BaseTextureName = "FantasmaZombie2_" + sufijoDireccion;
                ActualizarTipoFantasmaZombie(objetoTarget);
                break;
            case cTipoFantasma.zombie3:
                holdeable = false;
                originalScale = new Vector3(1.5f * escalaNormal.X, 1.5f * escalaNormal.Y, 1.0f);
                BaseTextureName = "FantasmaZombie3_" + sufijoDireccion;
                ActualizarTipoFantasmaZombie(objetoTarget);
                break;
            case cTipoFantasma.muertoNormal:
                holdeable = false;
                originalScale = escalaNormal;
                BaseTextureName = "FantasmaMuerto_" + sufijoDireccion;
                ActualizarTipoFantasmaNormal(objetoTarget);
                break;
            case cTipoFantasma.muertoComoZombie:
                holdeable = false;
                originalScale = new Vector3(1.5f * escalaNormal.X, 1.5f * escalaNormal.Y, 1.0f);
                BaseTextureName = "FantasmaMuerto_" + sufijoDireccion;
                ActualizarTipoFantasmaMuertoComoZombie(objetoTarget);
                break;
            // A disabled ghost runs no planner but still advances whatever route it has.
            case cTipoFantasma.inhabilitado:
                break;
            default:
                System.Console.WriteLine("Fantasmas sin tipo definido");
                break;
        }
        // Moves along the route by velocidadMovimiento. With two identical points, as in hold
        // modes and for muertoComoZombie, the ghost stays put.
        splineMovimiento.UpdateUntilEnd(velocidadMovimiento);
    }

    /// <summary>
    /// Replans every 0.2 to 6. Sixty percent of the time the end point is offset by up to 500 on
    /// each axis from the player; otherwise it is the player's exact position. Speed is 4 times
    /// 0.01 to 0.2, that is 0.04 to 0.8, a wider range than the other chasers. With no player the
    /// ghost wanders like the normal planner.
    /// </summary>
    void ActualizarTipoFantasmaZombie(cPlayer objetoTarget) {
        if (temporizadorActualizacion.GetZero()) {
            temporizadorActualizacion.ActualTime = dBase.Randomizer.GetRandomFloat(0.2f, 6.0f);
            splineMovimiento.Restart();
            splineMovimiento.Clear();
            splineMovimiento.AddPoint(new Vector3(position2D.X, position2D.Y, 0.0f));
            if (objetoTarget != null) {
                if (dBase.Randomizer.GetRandomFloat(0.0f, 100.0f) < probabilidadDispersion) {
                    splineMovimiento.AddPoint(new Vector3(objetoTarget.Position2D.X + dBase.Randomizer.GetRandomFloat(-rangoDispersionZombies, rangoDispersionZombies), objetoTarget.Position2D.Y + dBase.Randomizer.GetRandomFloat(-rangoDispersionZombies, rangoDispersionZombies), 0.0f), true);
                } else {
                    splineMovimiento.AddPoint(new Vector3(objetoTarget.Position2D.X, objetoTarget.Position2D.Y, 0.0f), true);
                }
                velocidadMovimiento = 4.0f * dBase.Randomizer.GetRandomFloat(0.01f, 0.2f);
            } else {
                randomPosicion = GetRandomPositionForGhost();
                splineMovimiento.AddPoint(new Vector3(randomPosicion.X, randomPosicion.Y, 0.0f), true);
                velocidadMovimiento = dBase.Randomizer.GetRandomFloat(0.03f, 0.1f);
            }
        }
        GestionarColisionConTarget(objetoTarget);
    }

    /// <summary>
    /// Pins the corpse: the route is rebuilt on every call as two copies of the current point, so
    /// advancing it never moves the ghost.
    /// </summary>
    void ActualizarTipoFantasmaMuertoComoZombie(cPlayer objetoTarget) {
        splineMovimiento.Restart();
        splineMovimiento.Clear();
        splineMovimiento.AddPoint(new Vector3(position2D.X, position2D.Y, 0.0f));
        splineMovimiento.AddPoint(new Vector3(position2D.X, position2D.Y, 0.0f));
    }

    /// <summary>
    /// Wanders: every 0.2 to 3 it plans a straight route from the current position to a random map
    /// point at speed 0.03 to 0.1. The contact check runs on every call, not only when replanning.
    /// </summary>
    void ActualizarTipoFantasmaNormal(cPlayer objetoTarget) {
        if (temporizadorActualizacion.GetZero()) {
            temporizadorActualizacion.ActualTime = dBase.Randomizer.GetRandomFloat(0.2f, 3.0f);
            splineMovimiento.Restart();
            splineMovimiento.Clear();
            splineMovimiento.AddPoint(new Vector3(position2D.X, position2D.Y, 0.0f));
            randomPosicion = GetRandomPositionForGhost();
            splineMovimiento.AddPoint(new Vector3(randomPosicion.X, randomPosicion.Y, 0.0f), true);
            velocidadMovimiento = dBase.Randomizer.GetRandomFloat(0.03f, 0.1f);
        }
        GestionarColisionConTarget(objetoTarget);
    }

    /// <summary>
    /// Like the normal planner, but with 0.2 to 6 intervals and, whenever a player is given, a
    /// route straight to the player at speed 0.12 to 0.4. The target is fixed when the route is
    /// planned, so a moving player is chased to the spot where they stood.
    /// </summary>
    void ActualizarTipoFantasmaAgresivo(cPlayer objetoTarget) {
        if (temporizadorActualizacion.GetZero()) {
            temporizadorActualizacion.ActualTime = dBase.Randomizer.GetRandomFloat(0.2f, 6.0f);
            splineMovimiento.Restart();
            splineMovimiento.Clear();
            splineMovimiento.AddPoint(new Vector3(position2D.X, position2D.Y, 0.0f));
            if (objetoTarget != null) {
                splineMovimiento.AddPoint(new Vector3(objetoTarget.Position2D.X, objetoTarget.Position2D.Y, 0.0f), true);
                velocidadMovimiento = 4.0f * dBase.Randomizer.GetRandomFloat(0.03f, 0.1f);
            } else {
                randomPosicion = GetRandomPositionForGhost();
                splineMovimiento.AddPoint(new Vector3(randomPosicion.X, randomPosicion.Y, 0.0f), true);
                velocidadMovimiento = dBase.Randomizer.GetRandomFloat(0.03f, 0.1f);
            }
        }
        GestionarColisionConTarget(objetoTarget);
    }

    /// <summary>
    /// Chases only if the player is within 800 when the timer expires; otherwise it wanders. The
    /// range is not checked again until the next replanning.
    /// </summary>
    void ActualizarTipoFantasmaBipolar(cPlayer objetoTarget) {
        if (temporizadorActualizacion.GetZero()) {
            temporizadorActualizacion.ActualTime = dBase.Randomizer.GetRandomFloat(0.2f, 6.0f);
            splineMovimiento.Restart();
            splineMovimiento.Clear();
            splineMovimiento.AddPoint(new Vector3(position2D.X, position2D.Y, 0.0f));

            if (objetoTarget != null && dBase.Basics.InRadius2D(objetoTarget.Position2D, position2D, 800.0f)) {
                splineMovimiento.AddPoint(new Vector3(objetoTarget.Position2D.X, objetoTarget.Position2D.Y, 0.0f), true);
                velocidadMovimiento = 4.0f * dBase.Randomizer.GetRandomFloat(0.03f, 0.1f);
            } else {
                randomPosicion = GetRandomPositionForGhost();
                splineMovimiento.AddPoint(new Vector3(randomPosicion.X, randomPosicion.Y, 0.0f), true);
                velocidadMovimiento = dBase.Randomizer.GetRandomFloat(0.03f, 0.1f);
            }
        }
        GestionarColisionConTarget(objetoTarget);
    }

    /// <summary>
    /// Flees if the player is within 200 when replanning: the end point lies 1000 beyond the ghost
    /// on the line from the player through it, at 9 times 0.03 to 0.1. For a ghost at (0,0) and a
    /// player at (100,0) the route ends at (-1000,0). Otherwise it wanders.
    /// </summary>
    void ActualizarTipoFantasmaHuidizo(cPlayer objetoTarget) {
        if (temporizadorActualizacion.GetZero()) {
            temporizadorActualizacion.ActualTime = dBase.Randomizer.GetRandomFloat(0.2f, 6.0f);
            splineMovimiento.Restart();
            splineMovimiento.Clear();
            splineMovimiento.AddPoint(new Vector3(position2D.X, position2D.Y, 0.0f));
            if (objetoTarget != null && dBase.Basics.InRadius2D(objetoTarget.Position2D, position2D, 200.0f)) {
                System.Console.WriteLine("huyendo");
                Vector2 n = position2D - objetoTarget.Position2D;
                n.Normalize();
                n = position2D + n * 1000.0f;
                splineMovimiento.AddPoint(new Vector3(n.X, n.Y, 0.0f), true);
                velocidadMovimiento = 9.0f * dBase.Randomizer.GetRandomFloat(0.03f, 0.1f);
            } else {
                randomPosicion = GetRandomPositionForGhost();
                splineMovimiento.AddPoint(new Vector3(randomPosicion.X, randomPosicion.Y, 0.0f), true);
                velocidadMovimiento = dBase.Randomizer.GetRandomFloat(0.03f, 0.1f);
            }
        }
        GestionarColisionConTarget(objetoTarget);
    }

    /// <summary>
    /// Kamikaze planner, skipped entirely while dying. While the dash timer runs,
    /// temporizadorActualizacion is set to zero and the dash route is kept. When idle with the
    /// player within half its scale plus 400, it launches a dash: a route 12000 long aimed through
    /// the player's current position, a 3 to 6 dash timer and speed 0.03 to 0.1. Otherwise it
    /// wanders at three times the normal speed, but only while no dash has been started.
    /// </summary>
    void ActualizarTipoFantasmaSuicida(cPlayer objetoTarget) {
        if (!muriendo) {
            if (!temporizadorAtaqueSuicida.GetZero()) {
                temporizadorActualizacion.ActualTime = 0.0f;
            } else if (objetoTarget != null && dBase.Basics.InRadius2D(objetoTarget.Position2D, position2D, this.Scale.X / 2.0f + 400.0f)) {
                splineMovimiento.Restart();
                splineMovimiento.Clear();
                splineMovimiento.AddPoint(new Vector3(position2D.X, position2D.Y, 0.0f));
                Vector2 n = objetoTarget.Position2D - position2D;
                n.Normalize();

                Vector3 endPosition = new Vector3(n.X, n.Y, 0.0f) * 12000.0f + new Vector3(position2D.X, position2D.Y, 0.0f);
                splineMovimiento.AddPoint(endPosition, true);
                temporizadorActualizacion.ActualTime = 0.0f;
                temporizadorAtaqueSuicida.ActualTime = dBase.Randomizer.GetRandomFloat(3.0f, 6.0f);
                ataqueSuicidaIniciado = true;
                velocidadMovimiento = 1.0f * dBase.Randomizer.GetRandomFloat(0.03f, 0.1f);
            } else {
                if (!ataqueSuicidaIniciado && temporizadorActualizacion.GetZero()) {
                    temporizadorActualizacion.ActualTime = dBase.Randomizer.GetRandomFloat(1.0f, 6.0f);
                    splineMovimiento.Restart();
                    splineMovimiento.Clear();
                    splineMovimiento.AddPoint(new Vector3(position2D.X, position2D.Y, 0.0f));
                    randomPosicion = GetRandomPositionForGhost();
                    splineMovimiento.AddPoint(new Vector3(randomPosicion.X, randomPosicion.Y, 0.0f), true);
                    temporizadorAtaqueSuicida.ActualTime = 0.0f;
                    ataqueSuicidaIniciado = false;
                    velocidadMovimiento = 3.0f * dBase.Randomizer.GetRandomFloat(0.03f, 0.1f);
                }
            }
            // Starts the attack clip once a dash is running; Atacar ignores repeat calls while
            // atacando.
            if (!atacando && ataqueSuicidaIniciado && !temporizadorAtaqueSuicida.GetZero()) {
                Atacar();
            }
            // The dash timer is advanced before the contact check, so the contact check can
            // explode the kamikaze on the same update the timer reaches zero.
            temporizadorAtaqueSuicida.Update();
            GestionarColisionConTarget(objetoTarget);
        }
    }

    // Si llega = Pwnd
    public void ComprobarPisoteadoVerde(cPlayer player) {
        // Kills a green ghost the player stands on, if it is not held and is at most half its
        // original size. A hold shrinks it to a quarter, and after release it grows back, so the
        // stomp works only until it passes half size again.
        if (!this.Holded && !muriendo && tipoFantasma == cTipoFantasma.verde && dBase.Basics.InRadius2D(player.Position2D, position2D, this.Scale.X / 2.0f) && escalaActual.X <= 0.5f * originalScale.X) {
            Matar();
        }
    }

    // Si llega = Pwnd
    public void ComprobarGolpeoGordoOToxicoOZombie(cPlayer player) {
        // Melee hit on gordo, toxic and zombie ghosts while player.Atacando is set, within half
        // the ghost's scale plus 50, at most once per 0.5 cooldown. A power-flame hit removes 100
        // at once. Otherwise a hit removes 100 divided by the level in integer arithmetic: at
        // level 5 that is 20, so five hits kill; at level 3 it is 33, so four. A hit that does not
        // kill shows a bang.
        if (!muriendo && player.Atacando) {
            if (tipoFantasma == cTipoFantasma.toxico || tipoFantasma == cTipoFantasma.gordo || tipoFantasma == cTipoFantasma.zombie1 || tipoFantasma == cTipoFantasma.zombie2 || tipoFantasma == cTipoFantasma.zombie3) {
                if (dBase.Basics.InRadius2D(player.Position2D, position2D, this.Scale.X / 2.0f + 50.0f) && temporizadorGolpeRecibido.GetZero()) {
                    temporizadorGolpeRecibido.ActualTime = 0.5f;

                    if(player.ConLlamaDePoder) {
                        PorcentajeVida -= 100.0f;
                    } else {
                        PorcentajeVida -= 100 / nivelDificultadActual;
                    }

                    if (PorcentajeVida <= 0.0f) {
                        Matar();
                    } else {
                        manejadorOnomatopeyas.NuevaOnomatopeya(position2D, "bang", cManejadorOnomatopeyas.cSonido.s_onomatopeyaGenerico, 200);
                    }
                    // Pushes the ghost 50 to 100 away from the player, freezes route following for
                    // 2 so the push sticks, and delays replanning by 3.
                    direccionGolpeo = Vector2.Normalize(position2D - player.Position2D);
                    position2D = (position2D + dBase.Randomizer.GetRandomFloat(50.0f, 100.0f) * direccionGolpeo);
                    temporizadorBloqueoPorOtroMotivo.ActualTime = 2.0f;
                    temporizadorActualizacion.ActualTime = 3.0f;
                }
            }
        }
        // The hit cooldown advances on every call, whether or not a hit lands.
        temporizadorGolpeRecibido.Update();
    }

    // Si llega = Pwnd
    public void ComprobarQuemadoDeZombie(cPlayer player) {
        // Flame damage to zombies inside the player's detection cone, aimed along
        // UltimaDireccionPersonaje and as long as the Aspirador's maximum ray distance, at most
        // once per 0.25. Damage is 5 to 15 times the level, 25 to 75 at level 5, and each hit
        // turns the ghost red for 0.1 through temporizadorGolpeado.
        if (!muriendo && player.Quemando) {
            if (tipoFantasma == cTipoFantasma.zombie1 || tipoFantasma == cTipoFantasma.zombie2 || tipoFantasma == cTipoFantasma.zombie3) {
                if (dBase.Basics.EstaEnConoDeDeteccion(player.Position2D, position2D, player.UltimaDireccionPersonaje, player.Aspirador.DistanciaMaximaRayo) && temporizadorGolpeRecibido.GetZero()) {
                    temporizadorGolpeado.ActualTime = 0.1f;
                    temporizadorGolpeRecibido.ActualTime = 0.25f;
                    PorcentajeVida -= (dBase.Randomizer.GetRandomFloat(5.0f, 15.0f)) * nivelDificultadActual;
                    if (PorcentajeVida <= 0.0f) {
                        Matar();
                    }
                }
            }
        }
        temporizadorGolpeRecibido.Update();
    }

    /// <summary>
    /// Runs the hold logic for one update. It first derives holdingMode from the type and Holded,
    /// then applies it. noHold eases the scale back and runs the planner and movement; the held
    /// modes pin the route and change the size. A red ghost held within 60 of the ghost machine
    /// activates the machine, dies and enters holdedInMachine.
    /// </summary>
    void GestionarHoldMode(cPlayer objetoTarget, cTerrain2D terreno) {
        escalaActual = Scale2D;
        resetHolded = true;

        switch (tipoFantasma) {
            case cTipoFantasma.azul:
                if (Holded) {
                    holdingMode = cHoldingMode.holdStaticSizeUp;
                } else {
                    holdingMode = cHoldingMode.noHold;
                }
                break;
            case cTipoFantasma.kamikaze:
                holdingMode = cHoldingMode.noHold;
                break;
            case cTipoFantasma.toxico:
                holdingMode = cHoldingMode.noHold;
                break;
            case cTipoFantasma.zombie1:
                holdingMode = cHoldingMode.noHold;
                break;
            case cTipoFantasma.zombie2:
                holdingMode = cHoldingMode.noHold;
                break;
            case cTipoFantasma.zombie3:
                holdingMode = cHoldingMode.noHold;
                break;
            case cTipoFantasma.gordo:
                holdingMode = cHoldingMode.noHold;
                break;
            case cTipoFantasma.rojo:
                if (Holded) {
                    holdingMode = cHoldingMode.holdToSateliteMantainSize;
                } else {
                    holdingMode = cHoldingMode.noHold;
                }
                // Capture overrides the satellite mode chosen just above.
                if (Holded && Math.Abs(Vector2.Distance(terreno.GhostMachine.Position2D, position2D)) < DISTANCIA_MAXIMA_A_GHOST_MACHINE) {
                    terreno.ActivarGhostMachine();
                    Matar();
                    holdingMode = cHoldingMode.holdedInMachine;
                }
                break;
            case cTipoFantasma.verde:
                if (Holded) {
                    holdingMode = cHoldingMode.holdToOriginSizeDown;
                } else {
                    holdingMode = cHoldingMode.noHold;
                }
                break;
            case cTipoFantasma.muertoNormal:
                holdingMode = cHoldingMode.noHold;
                break;
            case cTipoFantasma.muertoComoZombie:
                holdingMode = cHoldingMode.noHold;
                break;
            case cTipoFantasma.inhabilitado:
                break;
        }

        switch (holdingMode) {
            case cHoldingMode.noHold:
                // Unheld ghosts ease back to their type's original size at FSpeed/20 per frame, a
                // quarter of the rate used while held (FSpeed/5), and stop exactly on it.
                if (escalaActual.X < originalScale.X) {
                    escalaActual = Vector2.Min(escalaActual + new Vector2(1.0f, 1.0f) * dBase.FSpeed / 20.0f, new Vector2(originalScale.X, originalScale.Y));
                } else if (escalaActual.X > originalScale.X) {
                    escalaActual = Vector2.Max(escalaActual - new Vector2(1.0f, 1.0f) * dBase.FSpeed / 20.0f, new Vector2(originalScale.X, originalScale.Y));
                }
                ActualizarTipoFantasma(objetoTarget);
                // Dying ghosts stay where they are unless they were flung by an explosion, and
                // muertoComoZombie corpses are not moved by the route.
                if (!muriendo || muertoPorExplosion) {
                    if (temporizadorBloqueoPorOtroMotivo.GetZero() && tipoFantasma != cTipoFantasma.muertoComoZombie) {
                        position2D = splineMovimiento.GetActualPoint2D();
                    }
                }
                // The replanning and type timers count down only while the ghost is unheld, so a
                // held ghost keeps its pending schedule.
                temporizadorActualizacion.Update();
                temporizadorNuevoTipoFantasma.Update();
                break;
            case cHoldingMode.holdStaticSizeUp:
                recalculatesplineMovimientoInHoldedMode();
                // Blue grows by FSpeed/5 per update while held and dies once it reaches 2.5 times
                // its original size; growing from 100 to 250 in steps of 2 takes 75 updates.
                if (escalaActual.X < 2.5 * originalScale.X) {
                    escalaActual += new Vector2(1.0f, 1.0f) * dBase.FSpeed / 5.0f;
                } else {
                    Matar();
                }
                break;
            case cHoldingMode.holdToOriginSizeDown:
                recalculatesplineMovimientoInHoldedMode();
                // Green shrinks by the same step and stops shrinking once at or below a quarter of
                // its original size.
                if (escalaActual.X > 0.25f * originalScale.X) {
                    escalaActual -= new Vector2(1.0f, 1.0f) * dBase.FSpeed / 5.0f;
                }
                break;
            case cHoldingMode.holdToSateliteMantainSize:
                recalculatesplineMovimientoInHoldedMode();
                break;
            case cHoldingMode.holdedInMachine:
                // Only this mode leaves Holded set after the update.
                resetHolded = false;
                break;
        }
        if (resetHolded) {
            Holded = false;
        }
        // Scale2D is written on every call, and the next call starts from Scale2D, so an outside
        // change to Scale2D between updates becomes the new starting size.
        Scale2D = escalaActual;
    }

    /// <summary>
    /// Returns the ghost to the disabled state with full life and original scale. A resurrection
    /// keeps the current position; otherwise a random one is drawn. All sounds are stopped; the
    /// loop indexes both sound lists by the death list's count.
    /// </summary>
    public void Reset(bool resurrecion) {
        if (!resurrecion) {
            position2D = GetRandomPositionForGhost();
        }

        tipoFantasma = cTipoFantasma.inhabilitado;
        holdingMode = cHoldingMode.noHold;

        Holded = false;
        ataqueSuicidaIniciado = false;
        explosionado = false;
        PorcentajeVida = 100.0f;
        Scale = originalScale;
        muertoPorExplosion = false;
        temporizadorAtaqueSuicida.ActualTime = 0.0f;
        temporizadorActualizacion.ActualTime = 0.0f;
        // A random starting frame within the current clip keeps ghosts from animating in step.
        ActualAnimation = dBase.Randomizer.GetRandomInt(AnimationLimits.X, AnimationLimits.Y);

        for (int i = 0; i < sonido_fantasmaMuriendo.Count; ++i) {
            sonido_fantasmaMuriendo[i].Stop();
            sonido_fantasmaAtacando[i].Stop();
        }

        sonido_fantasmaKamikazeAtacando.Stop();
        sonido_fantasmaRiendo.Stop();
        sonido_fantasmaDesplazandose.Stop();
        sonidoZombie1.Stop();
        sonidoZombie2.Stop();
    }

    /// <summary>
    /// Selects the movement clip for the current type; a disabled ghost keeps whatever clip is set.
    /// </summary>
    void ActivarAnimacionFantasma() {
        switch (tipoFantasma) {
            case cTipoFantasma.azul:
                AnimationLimits = animacionMovimientoAzul;
                break;
            case cTipoFantasma.rojo:
                AnimationLimits = animacionMovimientoRojo;
                break;
            case cTipoFantasma.verde:
                AnimationLimits = animacionMovimientoVerde;
                break;
            case cTipoFantasma.kamikaze:
                AnimationLimits = animacionMovimientoKamikaze;
                break;
            case cTipoFantasma.gordo:
                AnimationLimits = animacionMovimientoGordo;
                break;
            case cTipoFantasma.toxico:
                AnimationLimits = animacionMovimientoToxico;
                break;
            case cTipoFantasma.zombie1:
                AnimationLimits = animacionMovimientoZombie1;
                break;
            case cTipoFantasma.zombie2:
                AnimationLimits = animacionMovimientoZombie2;
                break;
            case cTipoFantasma.zombie3:
                AnimationLimits = animacionMovimientoZombie3;
                break;
            case cTipoFantasma.muertoNormal:
                AnimationLimits = animacionMovimientoMuertoNormal;
                break;
            case cTipoFantasma.muertoComoZombie:
                AnimationLimits = animacionMovimientoMuertoComoZombie;
                break;
            case cTipoFantasma.inhabilitado:
                break;
        }
    }

    /// <summary>
    /// Puts the ghost into play as the given type, in this order. The movement clip is chosen
    /// first. ActualizarTipoFantasma, called with no player, then sets holdeable, originalScale and
    /// BaseTextureName and may plan a wander route. Only then does SetActualTexture apply the
    /// texture. With a null player, this call does no contact check or chasing.
    /// </summary>
    public void SetTipoFantasma(cTipoFantasma tipo) {
        this.tipoFantasma = tipo;
        this.ActivarAnimacionFantasma();
        ActualizarTipoFantasma(null);
        SetActualTexture();
    }

    /// <summary>
    /// Pins the route to the current position with two equal points at speed 1. A held ghost is
    /// then not pulled along its old route, and on release the noHold branch copies back the
    /// position it was held at.
    /// </summary>
    public void recalculatesplineMovimientoInHoldedMode() {
        splineMovimiento.Restart();
        splineMovimiento.Clear();
        splineMovimiento.AddPoint(new Vector3(position2D.X, position2D.Y, 0.0f));
        splineMovimiento.AddPoint(new Vector3(position2D.X, position2D.Y, 0.0f), true);
        velocidadMovimiento = 1.0f;
    }

    /// <summary>
    /// Re-evaluates facing at most every 0.2 from the inherited Direction. A mostly horizontal
    /// direction uses the HaciaDerecha texture, mirrored with the inverse model when X is negative.
    /// A mostly vertical one uses the normal model and HaciaAbajo or HaciaArriba by the sign of Y.
    /// Direction (-3, 1) shows HaciaDerecha mirrored; (1, 3) shows HaciaArriba. A zero vector keeps
    /// the previous suffix but switches to the normal model.
    /// </summary>
    public void CalcularSufijoDireccion() {
        if (temporizadorParaCambioDeDireccion.GetZero()) {
            temporizadorParaCambioDeDireccion.ActualTime = 0.2f;
            directionActual = Direction;
            if (System.Math.Abs(directionActual.X) > System.Math.Abs(directionActual.Y)) { // izqui o derecha
                if (directionActual.X < 0.0f) {
                    this.SetInverseModel();
                } else if (directionActual.X > 0.0f) {
                    this.SetNormalModel();
                }
                sufijoDireccion = "HaciaDerecha";
            } else {
                SetNormalModel();
                if (directionActual.Y < 0.0f) {
                    sufijoDireccion = "HaciaAbajo";
                } else if (directionActual.Y > 0.0f) {
                    sufijoDireccion = "HaciaArriba";
                }
            }
        }
        temporizadorParaCambioDeDireccion.Update();
    }

    /// <summary>
    /// Starts the attack clip once; further calls while atacando do nothing. The kamikaze plays its
    /// own sound at most once per 10 of temporizadorAntesDeSiguienteYijaaa; at other times, and for
    /// other types, a random numbered attack sound plays. GestionarAnimacionActiva clears atacando
    /// when the clip ends.
    /// </summary>
    public void Atacar() {
        if (!atacando) {
            moviendose = false;
            atacando = true;

            if (tipoFantasma == cTipoFantasma.kamikaze && temporizadorAntesDeSiguienteYijaaa.GetZero()) {
                sonido_fantasmaKamikazeAtacando.Play();
                temporizadorAntesDeSiguienteYijaaa.ActualTime = 10.0f;
            } else {
                // If the roll equals the list's count, it is folded to index 0 so the index stays
                // in range.
                int pos = dBase.Randomizer.GetRandomInt(0, sonido_fantasmaAtacando.Count);
                if (pos >= sonido_fantasmaAtacando.Count) {
                    pos = 0;
                }
                sonido_fantasmaAtacando[pos].Play();
            }

            switch (tipoFantasma) {
                case cTipoFantasma.azul:
                    AnimationLimits = animacionAtacandoAzul;
                    break;
                case cTipoFantasma.rojo:
                    AnimationLimits = animacionAtacandoRojo;
                    break;
                case cTipoFantasma.verde:
                    AnimationLimits = animacionAtacandoVerde;
                    break;
                case cTipoFantasma.kamikaze:
                    AnimationLimits = animacionAtacandoKamikaze;
                    break;
                case cTipoFantasma.gordo:
                    AnimationLimits = animacionAtacandoGordo;
                    break;
                case cTipoFantasma.toxico:
                    AnimationLimits = animacionAtacandoToxico;
                    break;
                case cTipoFantasma.zombie1:
                    AnimationLimits = animacionAtacandoZombie1;
                    break;
                case cTipoFantasma.zombie2:
                    AnimationLimits = animacionAtacandoZombie2;
                    break;
                case cTipoFantasma.zombie3:
                    AnimationLimits = animacionAtacandoZombie3;
                    break;
                case cTipoFantasma.muertoNormal:
                    AnimationLimits = animacionMovimientoMuertoNormal;
                    break;
                case cTipoFantasma.muertoComoZombie:
                    AnimationLimits = animacionMovimientoMuertoComoZombie;
                    break;
                case cTipoFantasma.inhabilitado:
                    break;
            }
            // If the clip already sits at its end, it is restarted so the attack clip plays from
            // its beginning.
            if (GetEndState()) {
                Restart();
            }
        }
    }

    /// <summary>
    /// Refuses holds on dying or dead ghosts: in that case the setter stores false and resets
    /// holdingMode to noHold, whatever value was passed.
    /// </summary>
    public override bool Holded {
        get {
            return holded;
        }
        set {
            if (!muriendo && !EsTipoFantasmaMuerto) {
                holded = value;
            } else {
                holded = false;
                holdingMode = cHoldingMode.noHold;
            }
        }
    }

    /// <summary>
    /// Per-update animation state machine, in which the first matching state wins. A dead type
    /// forces its movement clip and clears the other flags. muriendo waits for the clip's end, then
    /// turns zombies into muertoComoZombie and other types into muertoNormal and plays a random
    /// death sound. atacando returns to moving when its clip ends. moviendose keeps the type's
    /// movement clip. Afterwards the method sets looping, plays and updates the clip, and rolls
    /// ambient sounds.
    /// </summary>
    public void GestionarAnimacionActiva() {
        int pos;
        if (EsTipoFantasmaMuerto) {
            muriendo = false;
            moviendose = false;
            atacando = false;
            switch (tipoFantasma) {
                case cTipoFantasma.inhabilitado:
                    break;
                case cTipoFantasma.azul:
                    AnimationLimits = animacionMovimientoAzul;
                    break;
                case cTipoFantasma.rojo:
                    AnimationLimits = animacionMovimientoRojo;
                    break;
                case cTipoFantasma.verde:
                    AnimationLimits = animacionMovimientoVerde;
                    break;
                case cTipoFantasma.kamikaze:
                    AnimationLimits = animacionMovimientoKamikaze;
                    break;
                case cTipoFantasma.gordo:
                    AnimationLimits = animacionMovimientoGordo;
                    break;
                case cTipoFantasma.toxico:
                    AnimationLimits = animacionMovimientoToxico;
                    break;
                case cTipoFantasma.zombie1:
                    AnimationLimits = animacionMovimientoZombie1;
                    break;
                case cTipoFantasma.zombie2:
                    AnimationLimits = animacionMovimientoZombie2;
                    break;
                case cTipoFantasma.zombie3:
                    AnimationLimits = animacionMovimientoZombie3;
                    break;
                case cTipoFantasma.muertoNormal:
                    AnimationLimits = animacionMovimientoMuertoNormal;
                    break;
                case cTipoFantasma.muertoComoZombie:
                    AnimationLimits = animacionMovimientoMuertoComoZombie;
                    break;
            }
        } else if (muriendo) {
            moviendose = false;
            atacando = false;
            if (GetEndState()) {
                muriendo = false;
                if (tipoFantasma == cTipoFantasma.zombie1 || tipoFantasma == cTipoFantasma.zombie2 || tipoFantasma == cTipoFantasma.zombie3) {
                    tipoFantasma = cTipoFantasma.muertoComoZombie;
                } else {
                    tipoFantasma = cTipoFantasma.muertoNormal;
                }

                pos = dBase.Randomizer.GetRandomInt(0, sonido_fantasmaMuriendo.Count);
                if (pos >= sonido_fantasmaMuriendo.Count) {
                    pos = 0;
                }
                sonido_fantasmaMuriendo[pos].Play();
            }
        } else if (atacando) {
            moviendose = false;
            muriendo = false;
            if (GetEndState()) {
                atacando = false;
                moviendose = true;
            }
        } else if (moviendose) {
            atacando = false;
            muriendo = false;
            switch (tipoFantasma) {
                case cTipoFantasma.inhabilitado:
                    break;
                case cTipoFantasma.azul:
                    AnimationLimits = animacionMovimientoAzul;
                    break;
                case cTipoFantasma.rojo:
                    AnimationLimits = animacionMovimientoRojo;
                    break;
                case cTipoFantasma.verde:
                    AnimationLimits = animacionMovimientoVerde;
                    break;
                case cTipoFantasma.kamikaze:
                    AnimationLimits = animacionMovimientoKamikaze;
                    break;
                case cTipoFantasma.gordo:
                    AnimationLimits = animacionMovimientoGordo;
                    break;
                case cTipoFantasma.toxico:
                    AnimationLimits = animacionMovimientoToxico;
                    break;
                case cTipoFantasma.zombie1:
                    AnimationLimits = animacionMovimientoZombie1;
                    break;
                case cTipoFantasma.zombie2:
                    AnimationLimits = animacionMovimientoZombie2;
                    break;
                case cTipoFantasma.zombie3:
                    AnimationLimits = animacionMovimientoZombie3;
                    break;
                case cTipoFantasma.muertoNormal:
                    AnimationLimits = animacionMovimientoMuertoNormal;
                    break;
                case cTipoFantasma.muertoComoZombie:
                    AnimationLimits = animacionMovimientoMuertoComoZombie;
                    break;
            }

        }

        // Zombie corpses and dying zombies do not loop, so the corpse's single frame is held;
        // every other state loops.
        if (tipoFantasma == cTipoFantasma.muertoComoZombie || (muriendo && (tipoFantasma == cTipoFantasma.zombie1 || tipoFantasma == cTipoFantasma.zombie2 || tipoFantasma == cTipoFantasma.zombie3))) {
            RestartAtTheEnd = false;
            if (GetEndState()) {
                if (tipoFantasma != cTipoFantasma.muertoComoZombie) {
                    Restart();
                }
            }
        } else {
            RestartAtTheEnd = true;
        }

        Play();
        Update();

        if (!this.EsTipoFantasmaMuerto) {
            if (this.EsTipoFantasmaZombie) {
                // Each ambient roll happens on every update: below 0.01 in 0..100 is about 1
                // chance in 10000, and the laugh's 0.001 in 0..1000 about 1 in a million.
                if (dBase.Randomizer.GetRandomFloat(0.0f, 100.0f) < 0.01f) {
                    sonidoZombie1.Play();
                }

                if (dBase.Randomizer.GetRandomFloat(0.0f, 100.0f) < 0.01f) {
                    sonidoZombie2.Play();
                }
            } else {
                if (dBase.Randomizer.GetRandomFloat(0.0f, 1000.0f) < 0.001f) {
                    sonido_fantasmaRiendo.Play();
                }

                if (dBase.Randomizer.GetRandomFloat(0.0f, 100.0f) < 0.01f) {
                    sonido_fantasmaDesplazandose.Play();
                }
            }
        }
    }

    /// <summary>
    /// Hides a disabled ghost on every update by zeroing its fade, parking it and giving it the
    /// invisible texture. Any ghost outside the ±4000 square is moved to a random point with a
    /// fresh wander route; its fade drops to zero and IncrementarFading in UpdateIA brings it back.
    /// </summary>
    void GestionarInhabilitadoOFueraDeRango() {
        if (tipoFantasma == cTipoFantasma.inhabilitado) {
            Fading = 0.0f;
            position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
            TextureName = "invisible";
        }

        if (position2D.X > 4000 || position2D.X < -4000 || position2D.Y < -4000 || position2D.Y > 4000) {
            System.Console.WriteLine("Posicion fuera de rango: " + this.Position2D.ToString());
            Fading = 0.0f;
            position2D = GetRandomPositionForGhost();
            splineMovimiento.Restart();
            splineMovimiento.Clear();
            splineMovimiento.AddPoint(new Vector3(position2D.X, position2D.Y, 0.0f));
            randomPosicion = GetRandomPositionForGhost();
            splineMovimiento.AddPoint(new Vector3(randomPosicion.X, randomPosicion.Y, 0.0f), true);
        }
    }

    /// <summary>
    /// Per-update entry point. nivelDificultadActual is stored first so the damage formulas use
    /// this update's level. The order is facing, animation state, hold and movement, then hiding
    /// and range checks, so a ghost killed during the hold step starts playing its dying clip at
    /// the next update's animation step. This method advances the timers for the kamikaze sound,
    /// the knockback freeze and the red flash, raises the fade by 1.0 and sets RQG from the terrain
    /// at the new position.
    /// </summary>
    public void UpdateIA(int nivelDificultadActual, cPlayer objetoTarget, cTerrain2D terreno, cTimer temporizadorPartida) {
        this.nivelDificultadActual = nivelDificultadActual;

        CalcularSufijoDireccion();
        GestionarAnimacionActiva();
        GestionarHoldMode(objetoTarget, terreno);
        GestionarInhabilitadoOFueraDeRango();
        temporizadorAntesDeSiguienteYijaaa.Update();

        temporizadorBloqueoPorOtroMotivo.Update();
        // Red while temporizadorGolpeado runs, which a burn hit sets for 0.1.
        if (temporizadorGolpeado.GetZero()) {
            DiffuseColor = colorNormal;
        } else {
            DiffuseColor = colorGolpeado;
        }
        temporizadorGolpeado.Update();
        IncrementarFading(1.0f);

        if (tipoFantasma == cTipoFantasma.muertoComoZombie) {
            // Zombie corpses get an RQG 900 below the terrain's value, less a further random 0 to
            // 10, and no lower than 2. A terrain value of 1000 gives 90 to 100; 850 gives 2.
            RQG = dBase.Basics.GetRQGInTerrain(position2D, terreno) - 900 - dBase.Randomizer.GetRandomInt(0, 10);
            if (RQG <= 2) {
                RQG = 2;
            }
        } else {
            RQG = dBase.Basics.GetRQGInTerrain(position2D, terreno);
        }

        // The ghost moves by its position2D field; its node is drawn where the move put it.
        Position2D = position2D;
    }
}
