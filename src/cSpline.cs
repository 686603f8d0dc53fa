using System.Collections.Generic;
using Microsoft.Xna.Framework;

/// <summary>
/// A path of points followed over time, linear between consecutive points. Every segment takes
/// TotalLength units of progress, whatever its length, and each update adds velocidad * FSpeed,
/// so with the default 1000 velocidad is segments per second.
/// </summary>
public class cSpline
{
    private cBase dBase;
    private List<Vector3> puntos = new List<Vector3>();
    private float progreso;
    private float totalLength;
    private bool endState;

    public cSpline(cBase baseVariable)
    {
        dBase = baseVariable;
        totalLength = 1000;
        progreso = 0;
        endState = false;
    }

    /// <summary>
    /// Progress units one segment takes.
    /// </summary>
    public float TotalLength
    {
        get { return totalLength; }
        set { totalLength = value; }
    }

    /// <summary>
    /// True once UpdateUntilEnd has reached the last point; false again after Restart.
    /// </summary>
    public bool EndState
    {
        get { return endState; }
    }

    /// <summary>
    /// Appends a point. ultimoPunto only marks the end of what the caller describes: the path
    /// still accepts more points.
    /// </summary>
    public void AddPoint(Vector3 punto, bool ultimoPunto = false)
    {
        puntos.Add(punto);
    }

    public void AddPoint2D(Vector2 punto, bool ultimoPunto)
    {
        AddPoint(new Vector3(punto, 0), ultimoPunto);
    }

    /// <summary>
    /// Removes the points; progress and TotalLength stay.
    /// </summary>
    public void Clear()
    {
        puntos.Clear();
    }

    public void Restart()
    {
        progreso = 0;
        endState = false;
    }

    /// <summary>
    /// Advances and wraps back to the start at the end of the path.
    /// </summary>
    public void Update(float velocidad)
    {
        float longitud = LongitudCamino();
        if (longitud <= 0)
        {
            return;
        }
        progreso += velocidad * dBase.FSpeed;
        progreso %= longitud;
        if (progreso < 0)
        {
            progreso += longitud;
        }
    }

    /// <summary>
    /// Advances and stops at the last point, setting EndState.
    /// </summary>
    public void UpdateUntilEnd(float velocidad)
    {
        float longitud = LongitudCamino();
        progreso += velocidad * dBase.FSpeed;
        if (progreso >= longitud)
        {
            progreso = longitud;
            endState = true;
        }
    }

    public Vector3 GetActualPoint()
    {
        if (puntos.Count == 0)
        {
            return Vector3.Zero;
        }
        if (puntos.Count == 1 || totalLength <= 0)
        {
            return puntos[0];
        }

        float posicion = progreso / totalLength;
        if (posicion <= 0)
        {
            return puntos[0];
        }
        if (posicion >= puntos.Count - 1)
        {
            return puntos[puntos.Count - 1];
        }

        int segmento = (int)posicion;
        return Vector3.Lerp(puntos[segmento], puntos[segmento + 1], posicion - segmento);
    }

    public Vector2 GetActualPoint2D()
    {
        Vector3 punto = GetActualPoint();
        return new Vector2(punto.X, punto.Y);
    }

    // Progreso total del camino: un TotalLength por segmento
    private float LongitudCamino()
    {
        if (puntos.Count < 2)
        {
            return 0;
        }
        return (puntos.Count - 1) * totalLength;
    }
}
