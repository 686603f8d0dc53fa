#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

/// <summary>
/// Base for every game object: it holds name, draw order, fade, visibility and transform data.
/// Subclasses may redirect these properties to a scene node or entity.
/// </summary>
public class cGenericMovable
{
    public enum cMovableType { movable2D, movable3D, other};

    public cMovableType movableType = cMovableType.other;

    #region Variables

    //acceso a variables de la clase padre "cBase"
    protected cBase dBase; 
    
    //indice usado para diccionarios
    protected int dictIndex;

    // valor de renderizado
    protected int renderQueueGroup;
    /// <summary>
    /// Upper bound for draw-order values. Nothing in this class clamps RQG to it.
    /// </summary>
    public static int MAX_RQG = 1000000; //valor de RQG máximo

    // valores de fade y alpha
    protected float fading;
    protected bool alpha;
    protected bool visible;

    //numero de movables que se han ido creando
    protected static int movableNumber; 

    // datos básicos del movable: nombre, posición, rotacion, escala
    protected string name; 
    protected Vector3 position; //posicion movable
    protected Vector3 rotation; //rotacion en angulos de pie X Y Z
    protected Vector3 scale; //escalado del movable

    /// <summary>
    /// Kept as identity until TakeHeritage or the LocalWorld setter replaces it. The flag below
    /// marks when it is stale.
    /// </summary>
    protected Matrix localWorld; // matriz que acumula la posición, escala y rotacion absolutas del movable
    protected bool updateNeeded; //en caso de actualizar posición, escala o rotación, este flag se activará
    //y se reacalcula "localWorld"

    // booleano que indica si el movable está vinculado en mano
    protected bool holded; 

    // booleano que indica si el movable se puede vincular en mano
    protected bool holdeable; 

    //indicador de variables
    public static Vector3 POSICIONATOMARPORCULO = new Vector3(999999, 999999, 999999);
    /// <summary>
    /// Sentinel 2D position, used to park an object far outside the playable area instead of
    /// removing it.
    /// </summary>
    public static Vector2 POSICIONATOMARPORCULO2D = new Vector2(999999, 999999);
    /// <summary>
    /// Sentinel direction with the same value as the parked position, so the two cannot be told
    /// apart by value alone.
    /// </summary>
    public static Vector2 DIRECCIONNULA = new Vector2(999999, 999999);
    
    # region variables 3d

    //holder de variables 3d
    private int viewIndex;
   
    //color del objeto en la escena
    protected Vector3 diffuseColor;
    protected Vector3 ambientColor;
    protected Vector3 specularColor;

    #endregion

    # region variables 2d

    //holder de variables 2d
    protected Vector2 scale2D; //escalado del movable
    protected Vector2 position2D; //posicion movable
    protected Vector2 rotation2D; //rotacion movable

    protected bool active;

    #endregion
    #endregion

    public cGenericMovable(cBase baseVariable, int RQG, string movName)
    {
        dBase = baseVariable;
        // movableNumber counts every movable created, so each name gets its own suffix.
        name = movName + "_" + movableNumber.ToString();
        movableNumber++;

        // inicializar los valores de la clase
        renderQueueGroup = RQG;
        // New objects start fully opaque and visible, with alpha blending on.
        alpha = true;
        fading = 1f;
        visible = true;
        localWorld = Matrix.Identity;
        position = Vector3.Zero;
        rotation = Vector3.Zero;
        scale = new Vector3(1, 1, 1);
        updateNeeded = true;
        holdeable = true;
        holded = false;

        //3d
        viewIndex = -1;
       
        diffuseColor = new Vector3(1, 1, 1);
        ambientColor = new Vector3(1, 1, 1);
        specularColor = new Vector3(1, 1, 1);

        //2d
        scale2D = new Vector2(1.0f, 1.0f);
        position2D = Vector2.Zero;
        rotation2D = Vector2.Zero;

        // Base 2D state: unit scale, origin position and no rotation. cObject2D overrides these to
        // go through the scene node.
        active = true;
    }

    #region metodos de acceso a variables

    public virtual int DictIndex
    {
        set
        {
            dictIndex = value;
        }
        get
        {
            return dictIndex;
        }
    }

    public cMovableType MovableType
    {
        set
        {
            movableType = value;
        }
        get
        {
            return movableType;
        }
    }

    public virtual int ViewIndex
    {
        get
        {
            return viewIndex;
        }
        set
        {
            viewIndex = value;
        }
    }


    public virtual string Name
    {
        get
        {
            return name;
        }
    }

    public virtual int RQG
    {
        get
        {
            return renderQueueGroup;
        }

        set
        {
            renderQueueGroup = value;
        }
    }

    public virtual bool Alpha
    {
        get
        {
            return alpha;
        }

        set
        {
            alpha = value;
        }
    }


    public virtual bool Visible
    {
        get
        {
            return visible;
        }

        set
        {
            visible = value;
        }
    }

    public virtual float Fading
    {
        get
        {
            return fading;
        }

        // Clamps to [0, 1]. Values of exactly 0 or 1 also pass through the clamp branches
        // unchanged.
        set
        {
            fading = value;
            if (fading <= 0f)
            {
                fading = 0f;
            }
            if (fading >= 1f)
            {
                fading = 1f;
            }
        }
    }

    /// <summary>
    /// The step is scaled by frame speed, so the fade rate does not depend on frame rate. Example:
    /// f = 1 and FSpeed = 16 gives +0.016 per call, full fade in about 63 calls.
    /// </summary>
    public virtual void IncrementarFading(float f)
    {
        // Writes through the virtual Fading property, so a subclass override such as cObject's
        // entity fade receives the change.
        Fading += f * dBase.FSpeed / 1000f;
    }

    public virtual void DecrementarFading(float f)
    {
        Fading -= f * dBase.FSpeed / 1000f;
    }

    public virtual Vector2 Rotation2D
    {
        set
        {
            rotation2D = value;
        }

        get
        {
            return rotation2D;
        }
    }

    public virtual Vector2 Position2D
    {
        set
        {
            position2D = value;
        }

        get
        {
            return position2D;
        }
    }

    public virtual Vector2 Scale2D
    {
        set
        {
            scale2D = value;
        }

        get
        {
            return scale2D;
        }
    }

    public virtual Vector3 DiffuseColor
    {
        get
        {
            return diffuseColor;
        }
        set
        {
            diffuseColor = value;
        }
    }

    public virtual Vector3 AmbientColor
    {
        get
        {
            return ambientColor;
        }
        set
        {
            ambientColor = value;
        }
    }

    public virtual Vector3 SpecularColor
    {
        get
        {
            return specularColor;
        }
        set
        {
            specularColor = value;
        }
    }

    public virtual bool Active
    {
        get
        {
            return active;
        }
        set
        {
            active = value;
        }
    }

    public virtual Vector3 fRotation
    {
        get
        {
            return rotation;
        }
        set
        {
            rotation = value;
            updateNeeded = true;
        }
    }

    /// <summary>
    /// Unlike fRotation, this setter wraps each angle into [0, 2π]. fRotation stores the value raw.
    /// </summary>
    public virtual Vector3 Rotation
    {
        set
        {
            rotation = value;
            // Wrapping keeps the overshoot: a negative angle gains 2π and anything past 2π loses
            // it. Example: -0.1 becomes 6.183.
            if (rotation.X < 0)
            {
                rotation.X += MathHelper.TwoPi;
            }
            if (rotation.Y < 0)
            {
                rotation.Y += MathHelper.TwoPi;
            }
            if (rotation.Z < 0)
            {
                rotation.Z += MathHelper.TwoPi;
            }
            if (rotation.X > MathHelper.TwoPi)
            {
                rotation.X -= MathHelper.TwoPi;
            }
            if (rotation.Y > MathHelper.TwoPi)
            {
                rotation.Y -= MathHelper.TwoPi;
            }
            if (rotation.Z > MathHelper.TwoPi)
            {
                rotation.Z -= MathHelper.TwoPi;
            }

            updateNeeded = true;
        }
        get
        {
            return rotation;
        }
    }

    public virtual void Rotate(Vector3 rotationFactor)
    {
        // Goes through the wrapping setter, so the angle stays between 0 and 2π.
        Rotation += rotationFactor;
    }

    public virtual bool UpdateNeeded
    {
        get
        {
            return updateNeeded;
        }
        set
        {
            updateNeeded = value;
        }
    }


    public virtual bool Holdeable
    {
        get
        {
            return holdeable;
        }
        set
        {
            holdeable = value;
        }
    }

    public virtual bool Holded
    {
        get
        {
            return holded;
        }
        set
        {
            holded = value;
        }
    }


    public virtual Matrix LocalWorld
    {
        set
        {
            localWorld = value;
        }
        get
        {
            return localWorld;
        }
    }

    public virtual Vector3 Scale
    {
        set
        {
            scale = value;
            updateNeeded = true;
        }
        get
        {
            return scale;
        }
    }

    public virtual Vector3 Position
    {
        set
        {
            position = value;
            updateNeeded = true;
        }
        get
        {
            return position;
        }
    }

    /// <summary>
    /// The base class has no world transform, so it returns the parked sentinel. Subclasses with a
    /// scene node override this.
    /// </summary>
    public virtual Vector3 WorldPosition
    {
        get
        {
            return POSICIONATOMARPORCULO;
        }
    }

    public virtual Vector2 WorldPosition2D
    {
        get
        {
            return POSICIONATOMARPORCULO2D;
        }
    }

    #endregion

    /// <summary>
    /// Replaces the local matrix outright with the parent's. It does not combine the two.
    /// </summary>
    public virtual void TakeHeritage(Matrix parentalMatrix)
    {
        localWorld = parentalMatrix;
    }

    //modo en que se va a dibujar el efecto
    public enum cDrawMode { normal, simple, plane, basic, depthmap, shadows };

    //comandos de dibujado del efecto
    public virtual void Draw(cDrawMode mode, Effect effect)
    {
    }
}
