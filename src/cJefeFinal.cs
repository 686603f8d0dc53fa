using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

/// <summary>
/// Final boss of the boss levels: a flying saucer in the boss area (X above 3000) circled by inner
/// ghosts. Every energy wave kills the nearest living inner ghost within the blast radius, and the
/// level is won when none are left. Outside boss levels it stays parked and does nothing.
/// </summary>
public class cJefeFinal
{
    private enum cEstadoFantasmaInterior
    {
        inactivo,
        vivo,
        muriendo,
        desvaneciendose
    }

    private const int NUM_MAX_FANTASMAS_INTERIORES = 9;
    private const float RADIO_EXPLOSION = 600; // igual que RADIO_EXPLOSION_FANTASMA
    // Opposite ghosts are 1300 apart and the saucer centre is 650 from all of them, so one blast
    // never reaches every ghost.
    private const float RADIO_ORBITA = 650;
    private const float VELOCIDAD_ORBITA = 0.0004f; // radianes por milisegundo
    private const float VELOCIDAD_PLATILLO = 0.1f; // unidades por milisegundo
    private const float VELOCIDAD_ESPIRITU = 0.15f;

    // Centre of the boss area. The hover keeps every ghost between X 3090 and 4510, inside the
    // terrain (X -3536..4560) and out of the scenery (X > 3000).
    private const float POSICION_X_PLATILLO = 3800;
    private const float AMPLITUD_X_PLATILLO = 60;
    private const float LIMITE_Y_MIN = -4432 + 900;
    private const float LIMITE_Y_MAX = 3664 - 900;

    private cBase dBase;

    private cFondo2D platillo;
    private cAnimation2D explosion;
    private List<cAnimation2D> listaFantasmasInteriores = new List<cAnimation2D>();
    private List<cEstadoFantasmaInterior> listaEstados = new List<cEstadoFantasmaInterior>();

    private animLimits animacionVivo = new animLimits(0, 10, 20);
    private animLimits animacionMuriendo = new animLimits(22, 31, 20);
    private animLimits animacionEspiritu = new animLimits(0, 11, 20);

    private bool activo;
    private bool destruyendose;
    private int numFantasmasInteriores;
    private Vector2 posicionPlatillo;
    private float anguloOrbita;
    private float tiempoFlotacion; // milisegundos

    public cJefeFinal(cBase baseVariable, SceneNode mainNode)
    {
        dBase = baseVariable;

        // The saucer texture is a content asset, not a dictionary entry.
        platillo = new cFondo2D(dBase, mainNode, cObject.defaultMalla, "_PNG/platilloJefeFinal",
            cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(900, 600), cGenericMovable.MAX_RQG - 4000, false);

        for (int i = 0; i < NUM_MAX_FANTASMAS_INTERIORES; ++i)
        {
            listaFantasmasInteriores.Add(new cAnimation2D(dBase, mainNode, cObject.defaultMalla, "FantasmaAzul_HaciaAbajo", animacionVivo,
                cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(180, 180), cGenericMovable.MAX_RQG - 3990 + i, true));
            listaEstados.Add(cEstadoFantasmaInterior.inactivo);
        }

        explosion = new cAnimation2D(dBase, mainNode, cObject.defaultMalla, "explosionNuclear", new animLimits(0, 25, 25),
            cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(2400, 2400), cGenericMovable.MAX_RQG - 1500, true);
        explosion.SetLoop(false);
        explosion.RestartAtTheEnd = false;

        Desactivar();
    }

    /// <summary>
    /// Parks everything and leaves the boss inactive.
    /// </summary>
    private void Desactivar()
    {
        activo = false;
        destruyendose = false;
        numFantasmasInteriores = 0;

        platillo.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
        platillo.Fading = 0;

        explosion.Stop();
        explosion.Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
        explosion.Fading = 0;

        for (int i = 0; i < listaFantasmasInteriores.Count; ++i)
        {
            AparcarFantasma(i);
        }
    }

    private void AparcarFantasma(int i)
    {
        listaEstados[i] = cEstadoFantasmaInterior.inactivo;
        listaFantasmasInteriores[i].Stop();
        listaFantasmasInteriores[i].Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
        listaFantasmasInteriores[i].Fading = 0;
    }

    /// <summary>
    /// Called at every level transition with the new level. Only boss levels activate the boss.
    /// </summary>
    public void Reset(cDefinicionNivel definicionNivel)
    {
        Desactivar();

        if (definicionNivel.defNivel.tipoNivel == cDefinicionNivel.cTipoNivel.EliminarJefeFinal)
        {
            activo = true;
            numFantasmasInteriores = Math.Max(1, Math.Min(NUM_MAX_FANTASMAS_INTERIORES,
                definicionNivel.defNivel.numFantasmasInterioresJefeFinal));

            posicionPlatillo = new Vector2(POSICION_X_PLATILLO, 0);
            anguloOrbita = 0;
            tiempoFlotacion = 0;
            platillo.Position2D = posicionPlatillo;

            for (int i = 0; i < numFantasmasInteriores; ++i)
            {
                cAnimation2D fantasma = listaFantasmasInteriores[i];
                listaEstados[i] = cEstadoFantasmaInterior.vivo;
                fantasma.BaseTextureName = "FantasmaAzul_HaciaAbajo";
                fantasma.AnimationLimits = animacionVivo;
                fantasma.RestartAtTheEnd = true;
                fantasma.SetLoop(true);
                fantasma.SetAleatFrame();
                fantasma.Play();
                fantasma.Position2D = GetPosicionEnOrbita(i);
            }
        }
    }

    private Vector2 GetPosicionEnOrbita(int i)
    {
        float angulo = anguloOrbita + i * MathHelper.TwoPi / numFantasmasInteriores;
        return posicionPlatillo + RADIO_ORBITA * new Vector2((float)Math.Cos(angulo), (float)Math.Sin(angulo));
    }

    public bool QuedanFantasmasInterioresVivos
    {
        get
        {
            for (int i = 0; i < listaEstados.Count; ++i)
            {
                if (listaEstados[i] == cEstadoFantasmaInterior.vivo)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Kills only the nearest living inner ghost within the blast radius of pos, so each wave
    /// costs the boss at most one ghost.
    /// </summary>
    public void MatarFantasmasInteriores(Vector2 pos)
    {
        if (!activo || destruyendose)
        {
            return;
        }

        int indiceMasCercano = -1;
        float distanciaMinima = RADIO_EXPLOSION;
        for (int i = 0; i < listaFantasmasInteriores.Count; ++i)
        {
            if (listaEstados[i] == cEstadoFantasmaInterior.vivo)
            {
                float distancia = Vector2.Distance(pos, listaFantasmasInteriores[i].Position2D);
                if (distancia < distanciaMinima)
                {
                    distanciaMinima = distancia;
                    indiceMasCercano = i;
                }
            }
        }

        if (indiceMasCercano >= 0)
        {
            cAnimation2D fantasma = listaFantasmasInteriores[indiceMasCercano];
            listaEstados[indiceMasCercano] = cEstadoFantasmaInterior.muriendo;
            fantasma.AnimationLimits = animacionMuriendo;
            fantasma.SetLoop(false);
            fantasma.RestartAtTheEnd = false;
            fantasma.Restart();
            fantasma.Play();
        }
    }

    /// <summary>
    /// Plays the big explosion at the saucer and fades the saucer out. The boss becomes inactive
    /// when the explosion ends.
    /// </summary>
    public void ActivarExplosionDestruccionPlatillo()
    {
        if (!activo || destruyendose)
        {
            return;
        }
        destruyendose = true;
        explosion.Position2D = platillo.Position2D;
        explosion.Fading = 1;
        explosion.Restart();
        explosion.Play();
    }

    public void UpdateIA(cPlayer player)
    {
        if (!activo)
        {
            return;
        }

        if (destruyendose)
        {
            platillo.DecrementarFading(2);
            explosion.Update();
            if (!explosion.IsPlaying())
            {
                Desactivar();
                return;
            }
        }
        else
        {
            MoverPlatillo(player);
        }

        UpdateFantasmasInteriores();
    }

    private void MoverPlatillo(cPlayer player)
    {
        tiempoFlotacion += dBase.FSpeed;

        // Se acerca a la Y del jugador sin salir del area del jefe
        float paso = VELOCIDAD_PLATILLO * dBase.FSpeed;
        float diferenciaY = player.Position2D.Y - posicionPlatillo.Y;
        posicionPlatillo.Y += MathHelper.Clamp(diferenciaY, -paso, paso);
        posicionPlatillo.Y = MathHelper.Clamp(posicionPlatillo.Y, LIMITE_Y_MIN, LIMITE_Y_MAX);
        posicionPlatillo.X = POSICION_X_PLATILLO + AMPLITUD_X_PLATILLO * (float)Math.Sin(tiempoFlotacion * 0.0007f);

        // Small vertical bob on top of the tracked position.
        platillo.Position2D = posicionPlatillo + new Vector2(0, 30 * (float)Math.Sin(tiempoFlotacion * 0.003f));
        platillo.IncrementarFading(1);

        anguloOrbita += VELOCIDAD_ORBITA * dBase.FSpeed;
        if (anguloOrbita > MathHelper.TwoPi)
        {
            anguloOrbita -= MathHelper.TwoPi;
        }
    }

    private void UpdateFantasmasInteriores()
    {
        for (int i = 0; i < listaFantasmasInteriores.Count; ++i)
        {
            cAnimation2D fantasma = listaFantasmasInteriores[i];
            switch (listaEstados[i])
            {
                case cEstadoFantasmaInterior.vivo:
                    // The living ones circle the saucer; killed ones stay where they died.
                    fantasma.Position2D = GetPosicionEnOrbita(i);
                    fantasma.IncrementarFading(1);
                    fantasma.Update();
                    break;

                case cEstadoFantasmaInterior.muriendo:
                    fantasma.Update();
                    if (fantasma.GetEndState())
                    {
                        // The spirit of the dead ghost rises and fades out.
                        listaEstados[i] = cEstadoFantasmaInterior.desvaneciendose;
                        fantasma.BaseTextureName = "FantasmaMuerto_HaciaArriba";
                        fantasma.AnimationLimits = animacionEspiritu;
                        fantasma.RestartAtTheEnd = true;
                        fantasma.SetLoop(true);
                        fantasma.Play();
                    }
                    break;

                case cEstadoFantasmaInterior.desvaneciendose:
                    fantasma.Position2D += new Vector2(0, VELOCIDAD_ESPIRITU * dBase.FSpeed);
                    fantasma.DecrementarFading(1);
                    fantasma.Update();
                    if (fantasma.Fading <= 0)
                    {
                        AparcarFantasma(i);
                    }
                    break;
            }
        }
    }
}
