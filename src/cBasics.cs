/*
 * Holds geometry and utility helpers used across the game: a facing-and-range test, an RQG value
 * from terrain position, a thread liveness check, back-buffer size, a debug counter, box range
 * tests and top-down merge sorts. Apart from dBase, the members keep no lasting state;
 * RealResolution stores the presentation parameters in pp, and TurnToFace keeps its intermediate
 * values in fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

/// <summary>
/// Esta clase es una clase muy útil que contiene métodos que no se pueden categorizar
/// dentro de ninguna otra clase. Durante el juego casi todos los métodos llamen a esta
/// clase para realizar alguna funcionalidad.
/// 
/// Si crees que tienes tiempo pon aquí los metodos que crees que pueden ser usados
/// o usados por clases que ahora mismo no saben de su existencia.
/// </summary>
public class cBasics
{
    private cBase dBase;
    private int debugCont = 0;
    private PresentationParameters pp;
    private float inservible;
    private float x;
    private float y;
    private float desiredAngle;
    private float difference;

    public cBasics(cBase baseVariable)
    {
        this.dBase = baseVariable;
    }

    /// <summary>
    /// This is not an angular cone. For each axis where the direction is nonzero, a target on the
    /// opposite side is rejected; a zero component leaves that axis open. Direction (1,0) from
    /// (0,0) accepts (5,-100), which then passes only if distMax is at least about 100.1. A zero
    /// direction always returns false.
    /// </summary>
    public bool EstaEnConoDeDeteccion(Vector2 posOrigin, Vector2 posTarget, Vector2 direccion, float distMax)
    {
        // Determina si estoy mirando a mi target para acabar con él. Para saber
        // si lo MATO o no y mandarlo donde se merece.

        if (direccion == Vector2.Zero)
        {
            return false;
        }

        if (direccion.X > 0 && posTarget.X < posOrigin.X)
        {
            return false;
        }

        if (direccion.X < 0 && posTarget.X > posOrigin.X)
        {
            return false;
        }

        if (direccion.Y > 0 && posTarget.Y < posOrigin.Y)
        {
            return false;
        }

        if (direccion.Y < 0 && posTarget.Y > posOrigin.Y)
        {
            return false;
        }

        // Comprobacion de Distancia
        if (Math.Abs(Vector2.Distance(posOrigin, posTarget)) > distMax)
        {
            return false;
        }

        return true;
    }

    #region "Gestión del RQG debido a colisiones por mapa."

    public int GetRQGInTerrain(Vector2 pos, cTerrain2D terrain)
    {
        // A larger Y gives a smaller result, and the cast truncates toward zero. With terrain
        // Scale.Y 768, pos.Y -384 gives MAX_RQG/2 and pos.Y -284 gives 100 less.
        return cGenericMovable.MAX_RQG / 2 - (int)(pos.Y + terrain.Scale.Y / 2);
    }

    #endregion

    public bool IsAlive(Thread t)
    {
        // Join(0) returns at once, true when the thread has finished; Thread.Join throws
        // ThreadStateException for a thread that was never started.
        if (t.Join(0))
            return false;
        else
            return true;
    }

    #region "Resolución del juego"

    public Vector2 RealResolution
    {
        get
        {
            // Read again on each call so a resized back buffer is picked up; 1280x720 gives an
            // aspect ratio of about 1.778.
            pp = dBase.GraphicsDevice.PresentationParameters;
            return new Vector2(
            pp.BackBufferWidth,
            pp.BackBufferHeight);
        }
    }

    public float ResolutionAspectRatio { get { return RealResolution.X / RealResolution.Y; } }

    #endregion

    #region "Debug en consola espartana"

    public int DebugCont
    {
        get
        {
            return debugCont;
        }
        set
        {
            debugCont = value;
        }
    }

    public string DebugContString
    {
        get
        {
            // A debugCont of 3 gives "-> (3): ".
            return "-> (" + debugCont.ToString() + "): ";
        }
    }

    #endregion

    #region "Radio de acción 2D"

    /// <summary>
    /// Square test with inclusive edges, not a circle: radius 10 accepts an offset of (10,10) even
    /// though the straight-line distance is about 14.1.
    /// </summary>
    public bool InRadius2D(Vector2 pos1, Vector2 pos2, float radius)
    {
        bool dentroEnX = pos2.X >= pos1.X - radius && pos2.X <= pos1.X + radius;
        bool dentroEnY = pos2.Y >= pos1.Y - radius && pos2.Y <= pos1.Y + radius;
        return dentroEnX && dentroEnY;
    }

    #endregion

    #region "Radio de acción"

    /// <summary>
    /// The same inclusive box test, extended to a cube in 3D.
    /// </summary>
    public bool InRadius(Vector3 pos1, Vector3 pos2, float radius)
    {
        bool dentroEnX =
            pos2.X >= pos1.X - radius &&
            pos2.X <= pos1.X + radius;
        bool dentroEnY =
            pos2.Y >= pos1.Y - radius &&
            pos2.Y <= pos1.Y + radius;
        bool dentroEnZ =
            pos2.Z >= pos1.Z - radius &&
            pos2.Z <= pos1.Z + radius;
        return dentroEnX && dentroEnY && dentroEnZ;
    }

    #endregion

    #region "Distance"

    public float Distance2D(Vector2 p1, Vector2 p2)
    {
        Vector3 pos1_3D = new Vector3(p1.X, p1.Y, 0);
        Vector3 pos2_3D = new Vector3(p2.X, p2.Y, 0);
        // Gives the same value as Vector2.Distance, since both points get z 0.
        return Vector3.Distance(pos1_3D, pos2_3D);
    }

    #endregion

    #region "MergeSorts generales y particulares"

    /// <summary>
    /// Sorts x[izq..der] by ascending RQG, with both bounds inclusive, so call it with 0 and
    /// Count-1. xTemp is written by index, so it must already hold at least der+1 items. A range of
    /// one or zero items returns at once.
    /// </summary>
    public void MergeSortMovable(
        List<cGenericMovable> x,
        List<cGenericMovable> xTemp, int izq, int der)
    {
        if (izq < der)
        {
            int mitad = (izq + der) / 2;
            MergeSortMovable(x, xTemp, izq, mitad);
            MergeSortMovable(x, xTemp, mitad + 1, der);
            MergeMovable(x, xTemp, izq, mitad + 1, der);
        }
    }

    /// <summary>
    /// Merges the runs [posIzq..posDer-1] and [posDer..posFin] into xAux at the same indexes, then
    /// copies them back from posFin downward. Because the comparison is a strict &lt;, equal RQGs
    /// take the right run's item first, so equal items can change order.
    /// </summary>
    private void MergeMovable(
        List<cGenericMovable> x,
        List<cGenericMovable> xAux,
        int posIzq, int posDer, int posFin)
    {
        int finIzq = posDer - 1;
        int posAux = posIzq;
        int numElem = posFin - posIzq + 1;

        while ((posIzq <= finIzq) && (posDer <= posFin))
            if (x[posIzq].RQG < x[posDer].RQG)
                xAux[posAux++] = x[posIzq++];
            else
                xAux[posAux++] = x[posDer++];

        while (posIzq <= finIzq)
            xAux[posAux++] = x[posIzq++];

        while (posDer <= posFin)
            xAux[posAux++] = x[posDer++];

        for (int i = 0; i < numElem; ++i, --posFin)
            x[posFin] = xAux[posFin];
    }

    #region "MergeSort de ints"

    /// <summary>
    /// The same top-down merge sort for an int array, with the same inclusive bounds and pre-sized
    /// buffer rule.
    /// </summary>
    public static void MergeSortInt(int[] x, int[] xTemp, int izq, int der)
    {
        if (izq < der)
        {
            int mitad = (izq + der) / 2;
            MergeSortInt(x, xTemp, izq, mitad);
            MergeSortInt(x, xTemp, mitad + 1, der);
            MergeInt(x, xTemp, izq, mitad + 1, der);
        }
    }

    public static void MergeInt(int[] x, int[] xAux, int posIzq, int posDer, int posFin)
    {
        int finIzq = posDer - 1;
        int posAux = posIzq;
        int numElem = posFin - posIzq + 1;

        while ((posIzq <= finIzq) && (posDer <= posFin))
            if (x[posIzq] < x[posDer])
                xAux[posAux++] = x[posIzq++];
            else
                xAux[posAux++] = x[posDer++];

        while (posIzq <= finIzq)
            xAux[posAux++] = x[posIzq++];

        while (posDer <= posFin)
            xAux[posAux++] = x[posDer++];

        for (int i = 0; i < numElem; ++i, --posFin)
            x[posFin] = xAux[posFin];
    }


    #endregion

    #endregion

    public float TurnToFace(Vector2 position, Vector2 faceThis,
        float currentAngle, float turnSpeed)
    {
        x = (faceThis.X - position.X);
        y = (faceThis.Y - position.Y);

        // Atan2 of the offset gives the desired angle. The gap is wrapped so the turn goes the
        // short way, then clamped to plus or minus turnSpeed. With current -3 and desired 3, the
        // gap of 6 wraps to about -0.283; with turnSpeed 0.1 the result is -3.1.
        desiredAngle = (float)Math.Atan2(y, x);

        // so first, subtract current from desired
        difference = WrapAngle(desiredAngle - currentAngle);

        difference = MathHelper.Clamp(difference, -turnSpeed, turnSpeed);

        return WrapAngle(currentAngle + difference);
    }

    private float WrapAngle(float radians)
    {
        // Shifts by whole turns until the value lies in [-π, π]; it loops, so inputs several turns
        // out of range still work.
        while (radians < -MathHelper.Pi)
        {
            radians += MathHelper.TwoPi;
        }
        while (radians > MathHelper.Pi)
        {
            radians -= MathHelper.TwoPi;
        }
        return radians;
    }
}
