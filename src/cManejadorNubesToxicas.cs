using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

/// <summary>
/// Round-robin pool of 10 toxic clouds left by dying toxic ghosts. Each cloud loops its animation
/// for a few seconds, then fades out and parks. New clouds reuse the oldest slot.
/// </summary>
public class cManejadorNubesToxicas
{
    private const int NUM_NUBES_TOXICAS = 10;
    private const float TIEMPO_VIDA_NUBE = 5.0f; // segundos a plena opacidad

    private cBase dBase;

    private List<cAnimation2D> listaNubes = new List<cAnimation2D>();
    private List<cTimer> listaTemporizadoresVida = new List<cTimer>();
    private List<bool> listaNubesActivas = new List<bool>();
    private int ultimaNubeActivada;

    public cManejadorNubesToxicas(cBase baseVariable, SceneNode mainNode)
    {
        dBase = baseVariable;
        for (int i = 0; i < NUM_NUBES_TOXICAS; ++i)
        {
            // Above the ghosts and the player, below the energy waves.
            cAnimation2D nube = new cAnimation2D(dBase, mainNode, cObject.defaultMalla, "nubeToxica", new animLimits(0, 6, 10),
                cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(600, 600), cGenericMovable.MAX_RQG - 3000 + i, true);
            nube.SetLoop(true);
            listaNubes.Add(nube);
            listaTemporizadoresVida.Add(new cTimer(dBase));
            listaNubesActivas.Add(false);
        }
        Reset();
    }

    public void Reset()
    {
        for (int i = 0; i < listaNubes.Count; ++i)
        {
            Desactivar(i);
        }
        ultimaNubeActivada = 0;
    }

    private void Desactivar(int i)
    {
        listaNubesActivas[i] = false;
        listaTemporizadoresVida[i].ActualTime = 0;
        listaNubes[i].Stop();
        listaNubes[i].Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
        listaNubes[i].Fading = 0;
    }

    public void NuevaNubeToxica(Vector2 pos)
    {
        cAnimation2D nube = listaNubes[ultimaNubeActivada];
        nube.Position2D = pos;
        nube.Fading = 0;
        nube.SetAleatFrame();
        nube.Play();
        listaTemporizadoresVida[ultimaNubeActivada].ActualTime = TIEMPO_VIDA_NUBE;
        listaNubesActivas[ultimaNubeActivada] = true;

        ultimaNubeActivada++;
        if (ultimaNubeActivada >= listaNubes.Count)
        {
            ultimaNubeActivada = 0;
        }
    }

    /// <summary>
    /// True when pos lies within half the width of any cloud that is not parked yet, treating the
    /// sprite as a circle.
    /// </summary>
    public bool EstaEnAreaDeNubeToxicaActiva(Vector2 pos)
    {
        for (int i = 0; i < listaNubes.Count; ++i)
        {
            if (listaNubesActivas[i] &&
                Vector2.Distance(pos, listaNubes[i].Position2D) < listaNubes[i].Scale2D.X / 2)
            {
                return true;
            }
        }
        return false;
    }

    public void UpdateIA()
    {
        for (int i = 0; i < listaNubes.Count; ++i)
        {
            if (listaNubesActivas[i])
            {
                listaNubes[i].Update();
                if (listaTemporizadoresVida[i].GetZero())
                {
                    // un segundo de desvanecimiento
                    listaNubes[i].DecrementarFading(1);
                    if (listaNubes[i].Fading <= 0)
                    {
                        Desactivar(i);
                    }
                }
                else
                {
                    listaNubes[i].IncrementarFading(4);
                }
                listaTemporizadoresVida[i].Update();
            }
        }
    }
}
