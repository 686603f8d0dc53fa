/*
 * Keeps a fixed pool of nine energy waves, each paired with a scorch mark sprite, and hands them
 * out in rotation. NuevaOndaEnergia fires the next wave at a position, stamps its mark there with
 * a random texture and tilt, starts a controller vibration and asks the final boss to kill the
 * inner ghosts at that point. It also raises two flags that ConvulsionActivada and
 * IluminacionActivada each report once and then clear. UpdateIA advances every wave, and Reset
 * clears the flags, resets the waves and parks the marks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class cManejadorOndasEnergia
{
    //manejador de ondas de energia
    private cBase dBase;

    private List<cOndaEnergiaTipo2> OndaEnergiaList = new List<cOndaEnergiaTipo2>();
    /// <summary>
    /// Index of the next slot to reuse; Reset leaves it unchanged, so after a reset the rotation
    /// continues from where it was.
    /// </summary>
    private int ultimaOndaEnergiaActivada;
    private List<cFondo2D> marcaList = new List<cFondo2D>();

    private bool convulsionActivada;
    private bool iluminacionActivada;

    private cJefeFinal JefeFinal;

    public cManejadorOndasEnergia(cBase baseVariable, SceneNode mainNode, cJefeFinal JefeFinal)
    {
        dBase = baseVariable;
        this.JefeFinal = JefeFinal;
        // Wave i and mark i share index i; mark i gets render group 5+i, so the nine marks use
        // groups 5 to 13.
        for (int i = 0; i < 9; ++i)
        {
            OndaEnergiaList.Add(new cOndaEnergiaTipo2(dBase, mainNode, true));
            marcaList.Add(new cFondo2D(dBase, mainNode, "Otras/planoNormal", "marcaExplosion_1",
                cGenericMovable.POSICIONATOMARPORCULO2D,new Vector2(512,512), 5+i, true));
        }
    }

    public void Reset()
    {
        convulsionActivada = false;
        iluminacionActivada = false;
        for (int i = 0; i < OndaEnergiaList.Count; ++i)
        {
            OndaEnergiaList[i].Reset();
            marcaList[i].Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
            marcaList[i].Fading = 0;
        }
    }

    public void NuevaOndaEnergia(Vector2 pos, String textureName, bool activarConvulsion = true, bool activarIluminacion = true)
    {
        // Passing the parked-position constant does nothing: no vibration, no wave and no boss
        // call.
        if (pos != cGenericMovable.POSICIONATOMARPORCULO2D)
        {
            if (activarConvulsion)
            {
                dBase.Input.NuevaVibracion(1, true, 0.6f);
            }
            else
            {
                dBase.Input.NuevaVibracion(0.1f, false, 0.2f );
            }
            convulsionActivada = activarConvulsion;
            iluminacionActivada = activarIluminacion;
            OndaEnergiaList[ultimaOndaEnergiaActivada].Activar(pos, textureName);
            marcaList[ultimaOndaEnergiaActivada].Position2D = pos;
            marcaList[ultimaOndaEnergiaActivada].Fading = 1;
            
            marcaList[ultimaOndaEnergiaActivada].TextureName = "marcaExplosion_"
                + dBase.Randomizer.GetRandomInt(1, 3).ToString();
            
            marcaList[ultimaOndaEnergiaActivada].Node.Rotation =
                new Vector3(0, 0, dBase.Randomizer.GetRandomFloat(0, 360) / 360);
            
            // Wraps at the pool size: after slot 8 it returns to 0, so a tenth wave reuses slot 0
            // and moves the oldest mark.
            ultimaOndaEnergiaActivada++;
            if (ultimaOndaEnergiaActivada >= OndaEnergiaList.Count)
            {
                ultimaOndaEnergiaActivada = 0;
            }

            JefeFinal.MatarFantasmasInteriores(pos);
        }
    }

    public bool ConvulsionActivada
    {
        get
        {
            // Reading the property consumes the flag, so a second read before the next wave
            // returns false.
            if (convulsionActivada)
            {
                convulsionActivada = false;
                return true;
            }
            return false;
        
        }
    }

    public bool IluminacionActivada
    {
        get
        {
            if (iluminacionActivada)
            {
                iluminacionActivada = false;
                return true;
            }
            return false;  
        }
    }

    public void UpdateIA()
    {
        for (int i = 0; i < OndaEnergiaList.Count; ++i)
        {
            OndaEnergiaList[i].UpdateIA();
        }
    }
}
