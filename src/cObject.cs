/*
 * Wraps one Entity in its own child scene node under a given main node. Position, scale,
 * visibility, fading, colours, render group and dictionary index are routed to that node or entity
 * rather than to the base-class fields. It also keeps life, resistance and power percentages
 * clamped to 0..100, plus two timers for callers. Each position write remembers the previous node
 * position, so Direction reports the latest move as a difference.
 */
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion


public class cObject : cMovable3D
{
    //prefijo de malla por defecto
    public const string defaultMalla = "Otras/planoNormal";
    /// <summary>
    /// Both mesh names are loaded with MeshPrefix by cObject2D so planes can switch between them.
    /// </summary>
    public const string defaultMallaInvertida = "Otras/planoNormal_invertido";

    #region variables

    //nodo padre
    protected SceneNode dMainNode;

    //entidad asociada
    private Entity dEntity;

    //nodo propio
    private SceneNode dNode;

    // entidades a nodo
    protected Vector3 originalPosition;
    /// <summary>
    /// Set once from the constructor arguments and never updated by later moves.
    /// </summary>
    protected Vector3 originalScale;

    //temporizador usado para cambiar entre animaciones o mallas en los menus
    cTimer temporizadorEntreCambios;
    /// <summary>
    /// Node position before the latest Position write; it starts at the initial position, so
    /// Direction is zero at first.
    /// </summary>
    private Vector3 lastPosition;

    protected cTimer temporizadorInvencible;

    #endregion


    #region constructor
    //constructor
    public cObject(cBase baseVariable, SceneNode mainNode, string malla, Vector3 position, Vector3 scale, bool dictionary)
        : base(baseVariable, 0, "object_", false)
    {
        //datos del nodo
        dMainNode = mainNode;

        //datos de la entidad
        dEntity = new Entity(dBase, dBase.MeshPrefix + malla, malla, dictionary);

        //creacion y asociacion del nodo
        dNode = dMainNode.CreateChildSceneNode();
        // Position and scale go straight onto the node; the base-class fields keep their defaults
        // because the overrides below read the node.
        dNode.Position = position;
        dNode.Scale = scale;
        dNode.AttachObject(dEntity);

        originalPosition = position;
        originalScale = scale;

        // Life and resistance start full and power starts empty.
        porcentajeVida = 100f;
        porcentajeResistencia = 100f;
        porcentajePoder = 0f;

        lastPosition = dNode.Position;

        temporizadorEntreCambios = new cTimer(dBase);
        temporizadorInvencible = new cTimer(dBase);
    }

    #endregion

    #region metodos de acceso a propiedades y LUZ diferida

    public cTimer TemporizadorInvencible
    {
        get
        {
            return temporizadorInvencible;
        }
    }

    // cambiar modelo
    public Model EntityModel
    {
        get
        {
            return dEntity.Model;
        }

        set
        {
            dEntity.Model = value;
        }
    }

    //Solo almacenados los Dictionary
    public override int DictIndex
    {
        // Stored on the entity, not in the base-class field.
        get
        {
            return dEntity.DictIndex;
        }
        set
        {
            dEntity.DictIndex = value;
        }
    }

    /// <summary>
    /// Each colour is read from and written to the entity, so the base-class colour fields go
    /// unused here.
    /// </summary>
    public override Vector3 DiffuseColor
    {
        set
        {
            Entity.DiffuseColor = value;
        }
        get
        {
            return Entity.DiffuseColor;
        }
    }

    public override Vector3 AmbientColor
    {
        set
        {
            Entity.AmbientColor = value;
        }
        get
        {
            return Entity.AmbientColor;
        }
    }

    public override Vector3 SpecularColor
    {
        set
        {
            Entity.SpecularColor = value;
        }
        get
        {
            return Entity.SpecularColor;
        }
    }

    public float DrawingDistance
    {
        set
        {
            Entity.DrawingDistance = value;
        }
        get
        {
            return Entity.DrawingDistance;
        }
    }

    public bool CameraDependantForDrawing
    {
        get
        {
            return Entity.CameraDependantForDrawing;
        }
        set
        {
            Entity.CameraDependantForDrawing = value;
        }
    }

    private float porcentajeVida;
    private float porcentajeResistencia;
    private float porcentajePoder;

    public float PorcentajePoder
    {
        get
        {
            return porcentajePoder;
        }
        set
        {
            porcentajePoder = value;
            // Clamped to 0..100: writing 130 stores 100 and writing -5 stores 0.
            if (porcentajePoder <= 0)
            {
                porcentajePoder = 0;
            }
            if (porcentajePoder >= 100)
            {
                porcentajePoder = 100;
            }
        }
    }

    public float PorcentajeVida
    {
        get
        {
            return porcentajeVida;
        }
        set
        {
            porcentajeVida = value;
            // Same clamp, so the life increments in items never exceed 100.
            if (porcentajeVida < 0)
            {
                porcentajeVida = 0;
            }
            if (porcentajeVida > 100f)
            {
                porcentajeVida = 100f;
            }
        }
    }

    public float PorcentajeResistencia
    {
        set
        {
            porcentajeResistencia = value;
            if (porcentajeResistencia < 0)
            {
                porcentajeResistencia = 0;
            }
            if (porcentajeResistencia > 100)
            {
                porcentajeResistencia = 100;
            }
        }
        get
        {
            return porcentajeResistencia;
        }
    }

    #endregion

    #region metodos de acceso a variables miembro

    public cTimer TemporizadorEntreCambios
    {
        get
        {
            return temporizadorEntreCambios;
        }
    }

    public SceneNode Node
    {
        get
        {
            return dNode;
        }
    }

    public Entity Entity
    {
        get
        {
            return dEntity;
        }
    }

    /// <summary>
    /// Replaces the base clamp: the value passes straight to the entity.
    /// </summary>
    public override float Fading
    {
        get
        {
            return dEntity.Fading;
        }

        set
        {
            dEntity.Fading = value;
        }
    }

    public override bool Visible
    {
        get
        {
            return dNode.Visible;
        }

        set
        {
            dNode.Visible = value;
        }
    }

    public override Vector3 Position
    {
        set
        {
            // The old node position is saved first; two writes in one cycle, 0 to 5 then 5 to 8 on
            // X, leave Direction at (3,0,0).
            lastPosition = dNode.Position;
            dNode.Position = value;
        }
        get
        {
            return dNode.Position;
        }
    }

    public Vector3 Direction
    {
        get
        {
            return dNode.Position - lastPosition;
        }
    }

    Vector3 dirActual;
    public Vector2 Direction2D
    {
        get
        {
            // Drops Z from the last move and reuses the dirActual field as scratch.
            dirActual = Direction;
            return new Vector2(dirActual.X, dirActual.Y);
        }
    }


    public override Vector3 WorldPosition
    {
        get
        {
            return Node.WorldPosition;
        }
    }

    public override Vector2 WorldPosition2D
    {
        get
        {
            return Node.WorldPosition2D;
        }
    }

    public override Vector3 Scale
    {
        set
        {
            // Unlike the base setter, this does not raise updateNeeded.
            dNode.Scale = value;
        }
        get
        {
            return dNode.Scale;
        }
    }

    public override int RQG
    {
        set
        {
            // The render group lives on the entity, so RQG reads and writes go there.
            dEntity.RQG = value;
        }
        get
        {
            return dEntity.RQG;
        }
    }

    #endregion
}
