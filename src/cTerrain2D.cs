/*
 * Builds the playing field: a terrain plane whose texture, collision mask, weather, machines and
 * scattered props depend on the level definition, plus cFondo2D, a textured plane selected by
 * name. The constructor loads the masks, both machines, the decoration slots and the cloud pool
 * before calling Reset, because Reset and PutDecoElements read all of them. Reset swaps the
 * scenario textures, activates clouds per weather type, shows or parks the ray and ghost machines,
 * and then places props by scanning the positioning mask's green levels while keeping clear of the
 * machines and of X beyond 3000. UpdateIA animates clouds and machines each frame, and
 * ActivarGhostMachine and ActivarRayMachine start their animations.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Passes everything to cObject2D and then assigns the texture by name.
/// </summary>
public class cFondo2D : cObject2D
{

    public cFondo2D(cBase baseVariable, SceneNode mainNode, String malla, String name, Vector2 pos, Vector2 sca, int RQG, bool dictionary) :
        base(baseVariable, mainNode, malla, pos, sca, true, RQG, dictionary)
    {
        TextureName = name;
    }
}

public class cTerrain2D : cFondo2D
{
    //distintos tipos de escenarios
    public const int NUM_ESCENARIOS = 7;

    //distintos tipos de climas
    public const int SIN_NUBES = 0;
    /// <summary>
    /// Weather density codes read by SetTipoClima; the DE_ codes reuse the values 0 to 5 and are
    /// not read in this class.
    /// </summary>
    public const int ALGUNA_NUBE = 1;
    public const int MUCHAS_NUBES = 2;
    public const int TOTALMENTE_NUBLADO = 3;
    public const int NUBES_TORMENTOSAS = 4;
    public const int DE_DIA = 0;
    public const int DE_NOCHE = 1;
    public const int DE_DIA_LLOVIENDO = 2;
    public const int DE_NOCHE_LLOVIENDO = 3;
    public const int DE_DIA_NEVANDO = 4;
    public const int DE_NOCHE_NEVANDO = 5;

    //limites maximos y espaciados para colocar elementos aleatoria
    //mente en el terreno respetando la mÃ¡scara de posicionamiento
    private const int ESPACIADO_DECO_MUYGRANDES = 60; //cuando pasa por alguno le suma esto
    /// <summary>
    /// Larger sizes use larger gaps, so big props are placed more sparsely than small ones along
    /// the mask scan.
    /// </summary>
    private const int ESPACIADO_DECO_GRANDES = 30; //cuando pasa por alguno le suma esto
    private const int ESPACIADO_DECO_MEDIANOS = 25; //cuando pasa por alguno le suma esto
    private const int ESPACIADO_DECO_PEQUENOS = 20; //cuando pasa por alguno le suma esto

    //esto es lo que le suma a la renderizadoGeneral cuando se pinta el objeto
    private const int OFFSET_DECO_MUYGRANDES = 100;
    /// <summary>
    /// Added to the render group of placed props; only very large props get an extra 100, and small
    /// props skip the terrain lookup entirely.
    /// </summary>
    private const int OFFSET_DECO_GRANDES = 0;
    private const int OFFSET_DECO_MEDIANOS = 0;
    private const int OFFSET_DECO_PEQUENOS = 0;

    /// <summary>
    /// Size of the decoration pool; Positionate never fills the last slot, so at most 102 props are
    /// shown.
    /// </summary>
    private const int MAX_DECO_OBJECTS = 103;

    /// <summary>
    /// Black backdrop planes: the lower one is huge and sits in render group 0, while the upper one
    /// matches the terrain size in group 9999999.
    /// </summary>
    private cFondo2D fondoNegroInferior;
    public cFondo2D fondoNegroSuperior; //no puedo ser oscuro

    //mÃ¡scara de posicionamiento de los objetos decorativos de forma aleatoria
    private cFondo2D mascaraPosicionamientoFondo;
    private String mascaraPosicionamientoName;

    //mÃ¡scara de colisiones
    private cFondo2D mascaraColisionFondo;
    private String mascaraColisionName;

    //mÃ©todoClima
    private int densidadActualNubes;
    /// <summary>
    /// Replaced by every SetTipoClima call, so this starting value holds only until the first
    /// Reset.
    /// </summary>
    private float velocidadActualNubes = 0.02f;
    private List<cNube> listaNubes = new List<cNube>();

    //-------------------
    //mascara colsiÃ³n
    Color[,] mascaraPosicionamientoArray = new Color[128, 128];

    //mascara colsiona
    Color[,] mascaraColisionArray = new Color[128, 128];

    //vars aux
    float scaleX;
    float scaleY;
    Vector2 baseScale;
    /// <summary>
    /// Next free decoration slot, shared by all four size passes, so earlier passes take slots
    /// first.
    /// </summary>
    int actualTotalElements;
    /// <summary>
    /// Spacing counters, one per size, advanced by Positionate through ref and zeroed at the start
    /// of PutDecoElements.
    /// </summary>
    int espaciadoActualMuyGrandes;
    int espaciadoActualGrandes;
    int espaciadoActualMedianos;
    int espaciadoActualPequenos;

    //-------------------
    //Terreno de juego

    public cTerrain2D(cBase baseVariable, SceneNode mainNode,cDefinicionNivel definicionNivel,
        Vector2 pos, Vector2 sca, int RQG, bool dictionary) :
        base(baseVariable,
             mainNode,
             "Otras/planoNormal",
             "_PNG/Escenarios/escenario_invisible", 
             pos,
             sca,
             RQG, 
             false)
    {
        LoadMask();
        LoadGhostMachine();
        LoadRayMachine();
        LoadDecoObjects();
        LoadNubes();
        Reset(definicionNivel);
    }

    /// <summary>
    /// Chooses how many pooled clouds to activate and one speed shared by all of them. An unknown
    /// type keeps the previous density. The speed is velocidad times a random factor from 0.02 to
    /// 0.2, so velocidad 3 gives 0.06 to 0.6.
    /// </summary>
    private void SetTipoClima(int tipo, int velocidad)
    {

        switch (tipo)
        {
            case SIN_NUBES:
                densidadActualNubes = 0;
                break;

            case ALGUNA_NUBE:
                densidadActualNubes = dBase.Randomizer.GetRandomInt(5, 10);
                break;

            case MUCHAS_NUBES:
                densidadActualNubes = dBase.Randomizer.GetRandomInt(10, 30);
                break;

            case TOTALMENTE_NUBLADO:
                densidadActualNubes = dBase.Randomizer.GetRandomInt(30, 60);
                break;

            case NUBES_TORMENTOSAS:
                // 90 equals the pool built by LoadNubes, so storm weather activates every cloud; a
                // larger density would index past the list.
                densidadActualNubes = 90;
                break;
        }

        velocidadActualNubes = velocidad * dBase.Randomizer.GetRandomFloat(0.02f, 0.2f);

        // Only the first densidadActualNubes clouds are started; Reset deactivates all of them
        // beforehand, so clouds from the previous level stop.
        for (int i = 0; i < densidadActualNubes; i++)
        {
            listaNubes[i].SetVelocidad(velocidadActualNubes);
            listaNubes[i].Activate();
        }
    }

    public void LoadNubes()
    {
        // The 90-cloud pool bounds densidadActualNubes; each cloud is given its index i.
        for (int i = 0; i < 90; ++i)
        {
            listaNubes.Add(new cNube(dBase, dMainNode, i));
        }
    }

    public void UpdateNubes()
    {
        for (int i = 0; i < listaNubes.Count; ++i)
        {
            listaNubes[i].UpdateIA();
        }
    }

    public Color[,] MascaraColisionArray
    {
        get
        {
            return mascaraColisionArray;
        }
    }

    //coloca objetos decorativos aleatoriamente
    //basado en la mascara de posicionamiento
    
    private Vector2 GetNewPosition(int i, int j, Vector2 objSca)
    {
        // Maps mask pixel (i, j) across the terrain's extent, centred on X 512 and Y -384, with j
        // growing downward, then raises Y by the object's height. With a terrain 1280 wide and a
        // 128-pixel mask, each pixel spans 10 units: i = 0 gives 512 - 640 = -128 and i = 64 gives
        // 512.
        return new Vector2(512 - Scale2D.X / 2 + i * Scale2D.X / mascaraPosicionamientoFondo.Texture.Width,
                           objSca.Y - 384 + Scale2D.Y / 2 - j * Scale2D.Y / mascaraPosicionamientoFondo.Texture.Height);

    }

    /// <summary>
    /// Scratch value holding the candidate spot of the current Positionate call; it is overwritten
    /// on every matching pixel.
    /// </summary>
    Vector2 posicionParaDecoElement;

    /// <summary>
    /// Tries to place scenery object actualElementIndex at mask pixel (i, j). The pixel's green
    /// channel must equal colorComp, the spot must be at least 240 units from every machine part
    /// and at X 3000 or less, and the spacing counter must have passed espaciadoMaximo. Only every
    /// (espaciadoMaximo+1)th matching pixel is used, so the layout thins along the scan order. The
    /// addColision argument is not read here.
    /// </summary>
    private bool Positionate(int actualElementIndex, int colorComp, ref int espaciadoActual, int espaciadoMaximo, int i, int j, bool addColision)
    {
        if (mascaraPosicionamientoArray[i, j].G == colorComp)
        {
            // The height is that of the size placed on this green level (PutDecoElements), not the
            // slot's scale from an earlier Reset.
            float alturaElemento = colorComp == 255 ? 660 : colorComp == 230 ? 360 : colorComp == 205 ? 130 : 90;
            posicionParaDecoElement = GetNewPosition(i, j, new Vector2(alturaElemento, alturaElemento));
            // Random vertical jitter of 0 to 20, so the same pixel gives a slightly different spot
            // on each Reset.
            posicionParaDecoElement.Y += dBase.Randomizer.GetRandomFloat(0, 20);

            // These checks use the machines' current positions, so Reset must place or park them
            // before PutDecoElements runs.
            if (dBase.Basics.InRadius2D(posicionParaDecoElement, ghostMachineBase.Position2D, 240))
	        {
                return false;
            }

            if (dBase.Basics.InRadius2D(posicionParaDecoElement, ghostMachineContenedor.Position2D, 240))
	        {
                return false;
            }
            
            if (dBase.Basics.InRadius2D(posicionParaDecoElement, rayMachineBase.Position2D, 240))
	        {
                return false;
            }

            if (dBase.Basics.InRadius2D(posicionParaDecoElement, rayMachineSuperior.Position2D, 240))
	        {
                return false;
            }

            //no en el area del jefeFinal
            if (posicionParaDecoElement.X > 3000)
            {
                return false;
            }

            // The counter advances only for pixels that pass every check, and it keeps counting
            // across columns because it lives in a field passed by ref; once every slot but the
            // last is taken, matching pixels still advance it but place nothing.
            espaciadoActual++;
            if ((actualElementIndex < (MAX_DECO_OBJECTS - 1)) && (espaciadoActual > espaciadoMaximo))
	        {
                espaciadoActual = 0;
                // Only position and visibility are set here; the caller then fills texture, scale
                // and render group for the same slot before advancing actualTotalElements.
                decoObjectList[actualElementIndex].Position2D = posicionParaDecoElement;
                decoObjectList[actualElementIndex].Fading = 1;
            }
            else
            {
                return false;
            }

             
        }
        else
        {
            return false;
        }
        return true;
    }

    private void PutDecoElements(cDefinicionNivel definicionNivel)
    {
        //reseteo
        actualTotalElements = 0;
        espaciadoActualMuyGrandes = 0;
        espaciadoActualGrandes = 0;
        espaciadoActualMedianos = 0;
        espaciadoActualPequenos = 0;
        int i = 0;
        // Every slot is first parked and hidden, with a 50% chance of being mirrored, so props
        // from the previous level disappear unless placed again.
        while (i < MAX_DECO_OBJECTS)
        {
            if (dBase.Randomizer.GetRandomInt(0, 100) < 50)
            {
                decoObjectList[i].SetInverseModel();
            }
            else
            {
                decoObjectList[i].SetNormalModel();
            }
            decoObjectList[i].Position2D = POSICIONATOMARPORCULO2D;
            decoObjectList[i].Fading = 0;
            ++i;
        }

        //objetos muy grandes
        if (definicionNivel.defElementos.objetosMuyGrandes > 0)
        {
            // The scan runs column by column, X outer and Y inner, so the leftmost columns fill
            // first. The defElementos counts only switch a pass on or off and do not cap how many
            // props are placed.
            for (int i0 = 0; i0 < mascaraPosicionamientoFondo.Texture.Width ; i0++)
            {
                for (int j0 = 0; j0 < mascaraPosicionamientoFondo.Texture.Height ; j0++)
                {
                    if (Positionate(actualTotalElements, 255, ref espaciadoActualMuyGrandes,
                                    ESPACIADO_DECO_MUYGRANDES, i0, j0, true))
                    {
                        decoObjectList[actualTotalElements].TextureName = "objetosMuyGrandes_escenario_" +
                                                                          (definicionNivel.defNivel.tipoEscenario + 1).ToString() +
                                                                          "_" + dBase.Randomizer.GetRandomInt(1, 3).ToString();
                        decoObjectList[actualTotalElements].Scale2D = new Vector2(660, 660);
                        // The render group follows the terrain at the placed spot, plus the
                        // per-size offset.
                        decoObjectList[actualTotalElements].RQG = dBase.Basics.GetRQGInTerrain(decoObjectList[actualTotalElements].Position2D, this) + OFFSET_DECO_MUYGRANDES;
                        actualTotalElements++;
                    }
                }
            }
        }

        //objetos grandes
        if (definicionNivel.defElementos.objetosGrandes > 0)
	    {
	        for (int i0 = 0; i0 < mascaraPosicionamientoFondo.Texture.Width ; i0++)
            {
                for (int j0 = 0; j0 < mascaraPosicionamientoFondo.Texture.Height ; j0++)
                {
                    // Large props start at whatever slot the very large pass stopped at; if that
                    // pass used up the pool, this pass and the later ones place nothing.
                    if (Positionate(actualTotalElements, 230, ref espaciadoActualGrandes,
                                    ESPACIADO_DECO_GRANDES, i0, j0, true))
                    {
                        decoObjectList[actualTotalElements].TextureName = "objetosGrandes_escenario_" +
                                                                          (definicionNivel.defNivel.tipoEscenario + 1).ToString()
                                                                        + "_" + dBase.Randomizer.GetRandomInt(1, 3).ToString();
                        decoObjectList[actualTotalElements].Scale2D = new Vector2(360, 360);
                        decoObjectList[actualTotalElements].RQG = dBase.Basics.GetRQGInTerrain(decoObjectList[actualTotalElements].Position2D, this) + OFFSET_DECO_GRANDES;
                        actualTotalElements++;
                    }
                }
            }
	    }

        //objetos medianos
        if (definicionNivel.defElementos.objetosMedianos > 0)
	    {
            for (int i0 = 0; i0 < mascaraPosicionamientoFondo.Texture.Width ; i0++)
            {
                for (int j0 = 0; j0 < mascaraPosicionamientoFondo.Texture.Height ; j0++)
                {
                    if (Positionate(actualTotalElements, 205, ref espaciadoActualMedianos,
                                    ESPACIADO_DECO_MEDIANOS, i0, j0, true))
                    {
                        decoObjectList[actualTotalElements].TextureName = "objetosMedianos_escenario_" +
                                                                          (definicionNivel.defNivel.tipoEscenario + 1).ToString()
                                                                        + "_" + dBase.Randomizer.GetRandomInt(1, 3).ToString();
                        decoObjectList[actualTotalElements].Scale2D = new Vector2(130, 130);
                        decoObjectList[actualTotalElements].RQG = dBase.Basics.GetRQGInTerrain(decoObjectList[actualTotalElements].Position2D, this) + OFFSET_DECO_MEDIANOS;
                        actualTotalElements++;
                    }
                }
            }
	    }
        
        
        //objetos pequenos
        if (definicionNivel.defElementos.objetosPequenos > 0)
	    {
            for (int i0 = 0; i0 < mascaraPosicionamientoFondo.Texture.Width ; i0++)
            {
                for (int j0 = 0; j0 < mascaraPosicionamientoFondo.Texture.Height ; j0++)
                {
                    // Green 190 marks small props; their render group is the fixed value 2 rather
                    // than a terrain lookup.
                    if (Positionate(actualTotalElements, 190, ref espaciadoActualPequenos,
                                    ESPACIADO_DECO_PEQUENOS, i0, j0, false))
                    {
                        decoObjectList[actualTotalElements].TextureName = "objetosPequenos_escenario_" +
                                                                          (definicionNivel.defNivel.tipoEscenario + 1).ToString()
                                                                        + "_" + dBase.Randomizer.GetRandomInt(1, 3).ToString();
                        decoObjectList[actualTotalElements].Scale2D = new Vector2(90, 90);
                        decoObjectList[actualTotalElements].RQG = 2 + OFFSET_DECO_PEQUENOS;
                        actualTotalElements++;
                    }
                }
            }
	    }

        // Reapplies sizes by texture name. Placed slots already have these sizes, but parked slots
        // whose leftover name matches the current scenario are resized too: on scenario 1, an
        // untouched slot named objetosGrandes_escenario_1_1 from LoadDecoObjects goes from
        // Vector2.One to 360 by 360. Names from other scenarios match nothing and keep their
        // scale.
        for (int i0 = 0; i0 < MAX_DECO_OBJECTS ; i0++)
        {
            String escenario = (definicionNivel.defNivel.tipoEscenario + 1).ToString();
            String textura = decoObjectList[i0].TextureName;

            if (textura == "objetosMuyGrandes_escenario_" + escenario + "_1")
            {
                decoObjectList[i0].Scale2D = new Vector2(660, 660);
            }
            else if (textura == "objetosMuyGrandes_escenario_" + escenario + "_2")
            {
                decoObjectList[i0].Scale2D = new Vector2(660, 660);
            }
            else if (textura == "objetosMuyGrandes_escenario_" + escenario + "_3")
            {
                decoObjectList[i0].Scale2D = new Vector2(660, 660);
            }
            else if (textura == "objetosGrandes_escenario_" + escenario + "_1")
            {
                decoObjectList[i0].Scale2D = new Vector2(360, 360);
            }
            else if (textura == "objetosGrandes_escenario_" + escenario + "_2")
            {
                decoObjectList[i0].Scale2D = new Vector2(360, 360);
            }
            else if (textura == "objetosGrandes_escenario_" + escenario + "_3")
            {
                decoObjectList[i0].Scale2D = new Vector2(360, 360);
            }
            else if (textura == "objetosMedianos_escenario_" + escenario + "_1")
            {
                decoObjectList[i0].Scale2D = new Vector2(130, 130);
            }
            else if (textura == "objetosMedianos_escenario_" + escenario + "_2")
            {
                decoObjectList[i0].Scale2D = new Vector2(130, 130);
            }
            else if (textura == "objetosMedianos_escenario_" + escenario + "_3")
            {
                decoObjectList[i0].Scale2D = new Vector2(130, 130);
            }
            else if (textura == "objetosPequenos_escenario_" + escenario + "_1")
            {
                decoObjectList[i0].Scale2D = new Vector2(90, 90);
            }
            else if (textura == "objetosPequenos_escenario_" + escenario + "_2")
            {
                decoObjectList[i0].Scale2D = new Vector2(90, 90);
            }
            else if (textura == "objetosPequenos_escenario_" + escenario + "_3")
            {
                decoObjectList[i0].Scale2D = new Vector2(90, 90);
            }
        }

    }


    //decorativos
    cFondo2D[] decoObjectList = new cFondo2D[MAX_DECO_OBJECTS];

    /// <summary>
    /// Creates the backdrop planes and the two mask planes, then copies each mask's pixels into a
    /// Color array that the placement scan and MascaraColisionArray read by index. The collision
    /// mask loaded here is the scenario 1 one, and Reset replaces it with the level's own.
    /// </summary>
    private void LoadMask()
    {
        //esto nos permite meter muchos objetos y que no se pinten al instante
        fondoNegroInferior = new cFondo2D(dBase, dMainNode, defaultMalla,
                    "negro",
                                new Vector2(512, -384),
                                new Vector2(60 * 10000, 60 * 10000),
                                0, true);

        fondoNegroInferior.Entity.DrawingDistance = 40000 * 10;
        
        fondoNegroSuperior = new cFondo2D(dBase, dMainNode, defaultMalla,
                    "negro",
                                new Vector2(512, -384),
                                Scale2D,
                                9999999, true);
        
        fondoNegroSuperior.Entity.DrawingDistance = 400000 * 10;

        mascaraPosicionamientoName = "_PNG/Escenarios/mascaras/mascara_posicionamiento";
        mascaraPosicionamientoFondo = new cFondo2D(dBase, dMainNode, defaultMalla,
                                mascaraPosicionamientoName,
                                Position2D,
                                Scale2D,
                                3, false);
        // The mask planes stay hidden; they exist so their textures can be loaded and their pixels
        // read here and in NewTerrainTextureName.
        mascaraPosicionamientoFondo.Visible = false;
        mascaraPosicionamientoArray = dBase.Utils.TextureTo2DArrayByTexture(mascaraPosicionamientoFondo.Texture);

        mascaraColisionName = "_PNG/Escenarios/mascaras/escenario1_mascara_colision";
        mascaraColisionFondo = new cFondo2D(dBase, dMainNode, defaultMalla,
                                   mascaraColisionName,
                                   Position2D,
                                   Scale2D,
                                   3, false);
        mascaraColisionFondo.Visible = false;
        mascaraColisionArray = dBase.Utils.TextureTo2DArrayByTexture(mascaraColisionFondo.Texture);

    }

    /// <summary>
    /// Fixed values: the portal position never changes, and its scale and fading are always zero.
    /// </summary>
    public Vector2 PosicionPortalPersonaje
    {
        get
        {
            return new Vector2(-350, -1000);
        }
    }
    public Vector2 EscalaPortalPersonaje
    {
        get
        {
            return Vector2.Zero;
        }
    }
    public float FadingPortalPersonaje
    {
        get
        {
            return 0;
        }
    }

    //Modelo Ghost Machine

    cAnimation2D ghostMachineBase;
    cAnimation2D ghostMachineContenedor;
    
    Vector2 posicionGhostMachineBase;
    Vector2 posicionGhostMachineContenedor;

    private void LoadGhostMachine()
    {
        // Ghost machine layout: the base is at (-500, 500) and the container sits 350 units above
        // it. Reset restores these spots, and Positionate keeps props 240 units away from them.
        posicionGhostMachineBase = new Vector2(-500, 500);
        posicionGhostMachineContenedor = posicionGhostMachineBase + new Vector2(0,350);
        
        ghostMachineBase = new cAnimation2D(dBase, dMainNode, defaultMalla, "ghostMachineBase",
            new animLimits(0, 25, 25), posicionGhostMachineBase, //20fps
            new Vector2(400, 400), RQG, true);
        ghostMachineBase.RQG = 2;
       
        //20fps
        ghostMachineContenedor = new cAnimation2D(dBase, dMainNode, defaultMalla, "ghostMachineContenedor",
            new animLimits(0, 25, 25), posicionGhostMachineContenedor, //20fps
            new Vector2(600, 600), RQG, true);
        // The base is drawn in fixed group 2, and the container 200 groups below the terrain value
        // at the base's position.
        ghostMachineContenedor.RQG = this.dBase.Basics.GetRQGInTerrain(ghostMachineBase.Position2D, this)-200;
       
    }
    /// <summary>
    /// Only the base waits for this call; UpdateGhostMachine plays the container on every frame.
    /// </summary>
    public void ActivarGhostMachine()
    {
        ghostMachineBase.Play();
    }

    private void UpdateGhostMachine()
    {
        ghostMachineBase.Update();
        
        ghostMachineContenedor.Play();
        ghostMachineContenedor.Update();
    }

    public cMovable3D GhostMachine
    {
        get
        {
            return ghostMachineBase;
        }
    }

    public bool IsInGhostMachineBase(Vector2 tPos)
    {
        // Circle test around the container's centre, with radius half its width: at width 600 the
        // radius is 300, so a point 250 units away counts as inside.
        return Math.Abs(Vector2.Distance(tPos, ghostMachineContenedor.Position2D))
            < ghostMachineContenedor.Scale2D.X / 2; //igual que radio
    }

    //Modelo Ray Machine

    cAnimation2D rayMachineBase;
    cAnimation2D rayMachineSuperior;
    
    Vector2 posicionRayMachine;
    Vector2 escalaRayMachine;
    bool rayMachineActivada;

    private void LoadRayMachine()
    {
        // Both ray machine parts share this spot and size; the top part's render group is the
        // terrain value at that spot minus 200.
        posicionRayMachine = new Vector2(1500, -800);
        escalaRayMachine = new Vector2(600, 600);
        
        rayMachineBase = new cAnimation2D(dBase, dMainNode, defaultMalla, "rayMachineBase",
            new animLimits(0, 4, 4), posicionRayMachine, //20fps
            escalaRayMachine, 2, true);
        rayMachineBase.Holdeable = false;

        rayMachineSuperior = new cAnimation2D(dBase, dMainNode, defaultMalla, "rayMachineSuperior",
            new animLimits(0, 20, 20), posicionRayMachine, //20fps
            escalaRayMachine, RQG, true);
        rayMachineSuperior.Holdeable = false;
        rayMachineSuperior.RQG = this.dBase.Basics.GetRQGInTerrain(rayMachineBase.Position2D, this)-200;

    }
    public void ActivarRayMachine() 
    {
        // A request flag consumed by the next UpdateRayMachine, which plays the top part's
        // animation once per request.
        rayMachineActivada = true;
    }

    public bool IsInRayMachineBase(Vector2 tPos)
    {
        // The radius is half the top part's width minus 75, so at width 600 it is 225.
        return Math.Abs(Vector2.Distance(tPos, rayMachineSuperior.Position2D))
            < rayMachineSuperior.Scale2D.X / 2 - 75; //igual que radio
    }
    private void UpdateRayMachine()
    {
        if (rayMachineActivada)
        {
            rayMachineActivada = false;
            rayMachineSuperior.Play();
        }
        // The base animation is played on every update, whatever the flag says.
        rayMachineBase.Play();
        rayMachineBase.Update();
        rayMachineSuperior.Update();
    }

    public cMovable3D RayMachine
    {
        get
        {
            return rayMachineSuperior;
        }
    }

    private void LoadDecoObjects()
    {
        // Each slot starts parked at scale one with a placeholder texture and is marked
        // CameraDependantForDrawing; PutDecoElements gives it real texture, size and position for
        // each level.
        for (int i = 0; i < MAX_DECO_OBJECTS; ++i)
        {
            decoObjectList[i] = new cFondo2D(dBase, dMainNode, defaultMalla,
                    "objetosGrandes_escenario_" + "1" + "_1", POSICIONATOMARPORCULO2D,
                                Vector2.One, 2, true);
            decoObjectList[i].CameraDependantForDrawing = true;
        }
    }

    public Vector2 GetRandomPosition()
    {
        // Picks a point inside the central 80% of the terrain around the origin: with Scale2D 1000
        // by 800, X falls in -400 to 400 and Y in 320 to -320.
        baseScale = Scale2D * new Vector2(0.8f, 0.8f);
        return new Vector2(-(baseScale.X / 2) + dBase.Randomizer.GetRandomFloat(0, baseScale.X),
                            (baseScale.Y / 2) - dBase.Randomizer.GetRandomFloat(0, baseScale.Y));
    }

    public Vector2 GetRandomScale(Vector2 range, bool cuadrada)
    {
        // Both components are always drawn; when cuadrada is true the second is discarded and X is
        // used twice.
        scaleX = dBase.Randomizer.GetRandomFloat(range.X, range.Y);
        scaleY = dBase.Randomizer.GetRandomFloat(range.X, range.Y);
        
        if (cuadrada)
        {
            return new Vector2(scaleX, scaleX);
        }

        return new Vector2(scaleX, scaleY);
    }

    //Bueno ahora viene lo turbio, esto es cÃ¡si un reset culero,
    //cuando se cambia la textura del terreno y se cargan los Ã¡rboles
    //aleatoriamente para cada nivel dependiendo de la masacara del terreno,
    //con las necesidades del terreno, debe ser reinicializado completamente

    string NewTerrainTextureName
    {
        // Swaps the terrain and the collision texture for the given scenario number. The terrain's
        // content manager is unloaded first so the previous level's textures are freed. Both mask
        // arrays must be re-read after the swap, or they would hold the previous level's pixels.
        // The main manager is made active again at the end.
        set
        {
            dBase.ActiveContentManager = (int)cBase.cContentManagersIndex.Terreno;
            dBase.ContentManager.Unload();
            // The terrain and collision file names both use the 1-based number in value, so value
            // 2 loads escenario2 and escenario2_mascara_colision.
            TextureName = "_PNG/Escenarios/escenario" + value;
            mascaraPosicionamientoName = "_PNG/Escenarios/mascaras/mascara_posicionamiento";
            mascaraPosicionamientoFondo.TextureName = mascaraPosicionamientoName;
            mascaraColisionName = "_PNG/Escenarios/mascaras/escenario" + value + "_mascara_colision";
            mascaraColisionFondo.TextureName = mascaraColisionName;
            mascaraPosicionamientoArray = dBase.Utils.TextureTo2DArrayByTexture(mascaraPosicionamientoFondo.Texture);
            mascaraColisionArray = dBase.Utils.TextureTo2DArrayByTexture(mascaraColisionFondo.Texture);
            dBase.ActiveContentManager = (int)cBase.cContentManagersIndex.Juego;
        }
    }

    public Texture2D MascaraPosicionamientoTexture
    {
        get
        {
            return mascaraPosicionamientoFondo.Texture;
        }
    }

    public String MascaraPosicionamientoName
    {
        get
        {
            return mascaraPosicionamientoName;
        }
    }

    public Texture2D MascaraColisionTexture
    {
        get
        {
            return mascaraColisionFondo.Texture;
        }
    }

    public String MascaraColisionName
    {
        get
        {
            return mascaraColisionName;
        }
    }

    public void Reset(cDefinicionNivel definicionNivel)
    {
        // tipoEscenario is zero-based while asset names start at 1, so 0 selects escenario1. This
        // runs first because the prop pass reads the refreshed positioning array.
        NewTerrainTextureName = (definicionNivel.defNivel.tipoEscenario + 1).ToString();

        //esta parte es del clima
        for (int i = 0; i < listaNubes.Count; i++)
        {
            listaNubes[i].Desactivate();
        }

        SetTipoClima(definicionNivel.defNivel.tipoClima, definicionNivel.defNivel.velocidad);
        //para el cargador de RayMachine
        if (definicionNivel.defElementos.estacionCarga > 0)
        {
            rayMachineBase.Position2D = posicionRayMachine;
            rayMachineSuperior.Position2D = posicionRayMachine;
            // 50% chance of mirroring the top part.
            if (dBase.Randomizer.GetRandomInt(0, 100) < 50)
            {
                rayMachineSuperior.SetInverseModel();
            }
            else
            {
                rayMachineSuperior.SetNormalModel();
            }
        
            rayMachineBase.Fading = 1;
            rayMachineSuperior.Fading = 1;
            
        }
        else
        {
            rayMachineBase.Position2D = POSICIONATOMARPORCULO2D;
            rayMachineSuperior.Position2D = POSICIONATOMARPORCULO2D;
            rayMachineBase.Fading = 0;
            rayMachineSuperior.Fading = 0;
        }

        //para el cargador de GhostMachine
        if (definicionNivel.defElementos.ghostMachine > 0)
        {
            ghostMachineBase.Position2D = posicionGhostMachineBase;
            ghostMachineContenedor.Position2D = posicionGhostMachineContenedor;
            if (dBase.Randomizer.GetRandomInt(0, 100) < 50)
            {
                ghostMachineContenedor.SetInverseModel();
            }
            else
            {
                ghostMachineContenedor.SetNormalModel();
            }
            ghostMachineBase.Fading = 1;
            ghostMachineContenedor.Fading = 1;
        }
        else
        {
            ghostMachineBase.Position2D = POSICIONATOMARPORCULO2D;
            ghostMachineContenedor.Position2D = POSICIONATOMARPORCULO2D;
            ghostMachineBase.Fading = 0;
            ghostMachineContenedor.Fading = 0;
        }

        //objetos decorativos
        PutDecoElements(definicionNivel);
    }

    public void UpdateIA(cPlayer jugador)
    {
        // Per-frame order: clouds, then the ray machine, then the ghost machine.
        UpdateNubes();
        UpdateRayMachine();
        UpdateGhostMachine();
    }
}
