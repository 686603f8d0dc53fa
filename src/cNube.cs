using System;
using Microsoft.Xna.Framework;

/// <summary>
/// One weather cloud of the cTerrain2D pool. An active cloud drifts along X over the terrain and
/// wraps around at the terrain edge.
/// </summary>
public class cNube : cFondo2D
{
    // Terrain extents: the terrain is 8096 x 8096 centred at (512, -384) (cLogicaPNG.cs, LoadTerrain).
    private const float TERRENO_MIN_X = 512 - 8096 / 2;
    private const float TERRENO_MAX_X = 512 + 8096 / 2;
    private const float TERRENO_MIN_Y = -384 - 8096 / 2;
    private const float TERRENO_MAX_Y = -384 + 8096 / 2;

    private bool activa;
    private float velocidad; // unidades por milisegundo

    public cNube(cBase baseVariable, SceneNode mainNode, int indice)
        : base(baseVariable, mainNode, cObject.defaultMalla, "nube" + (indice % 6 + 1).ToString(),
               cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(1024, 1024),
               cGenericMovable.MAX_RQG - 1000 + indice, true)
    {
        Desactivate();
    }

    public void SetVelocidad(float v)
    {
        velocidad = v;
    }

    /// <summary>
    /// Places the cloud at a random spot over the terrain with a random size, and shows it.
    /// </summary>
    public void Activate()
    {
        float tam = dBase.Randomizer.GetRandomFloat(800, 2000);
        Scale2D = new Vector2(tam, tam);
        Position2D = new Vector2(dBase.Randomizer.GetRandomFloat(TERRENO_MIN_X, TERRENO_MAX_X),
                                 dBase.Randomizer.GetRandomFloat(TERRENO_MIN_Y, TERRENO_MAX_Y));
        Fading = dBase.Randomizer.GetRandomFloat(0.4f, 0.8f);
        activa = true;
    }

    public void Desactivate()
    {
        activa = false;
        Position2D = POSICIONATOMARPORCULO2D;
        Fading = 0;
    }

    public void UpdateIA()
    {
        if (activa)
        {
            Vector2 pos = Position2D;
            pos.X += velocidad * dBase.FSpeed;
            // Once fully past one edge it comes back fully outside the other one.
            if (pos.X - Scale2D.X / 2 > TERRENO_MAX_X)
            {
                pos.X = TERRENO_MIN_X - Scale2D.X / 2;
            }
            else if (pos.X + Scale2D.X / 2 < TERRENO_MIN_X)
            {
                pos.X = TERRENO_MAX_X + Scale2D.X / 2;
            }
            Position2D = pos;
        }
    }
}
