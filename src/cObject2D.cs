/*
 * A flat textured plane for 2D. The constructor turns off shadows, switches the entity to manual
 * textures on a simple plane, and sets alpha and render group. It then loads a normal and an
 * inverted plane model, which SetNormalModel and SetInverseModel swap in. 2D position maps to the
 * node's X and Y, keeping its Z, while 2D scale copies Y into Z.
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

public class cObject2D : cObject
{
    private Model normalModel;
    private Model inverseModel;

    //constructor
    public cObject2D(cBase baseVariable, SceneNode mainNode, string malla, Vector2 position, Vector2 scale, bool alpha, int RQG, bool dictionary)
        : base(baseVariable, mainNode, malla, new Vector3(position.X, position.Y, 0), new Vector3(scale.X, scale.Y, 1), dictionary)
    {
        Entity.CastShadows = false;
        Entity.Textured = true;
        Entity.ManualTexture = true;
        Entity.SimplePlane = true;
        Entity.Alpha = alpha;
        Entity.RQG = RQG;

        // Every instance loads both models; XNA's ContentManager returns its cached asset on
        // repeated loads of the same name.
        normalModel = dBase.ContentManager.Load<Model>(dBase.MeshPrefix + defaultMalla);
        inverseModel = dBase.ContentManager.Load<Model>(dBase.MeshPrefix + defaultMallaInvertida);
    }

    public void SetNormalModel()
    {
        EntityModel = normalModel;
    }

    public void SetInverseModel()
    {
        EntityModel = inverseModel;
    }

    #region metodos de acceso a variables

    public Texture2D Texture
    {
        get
        {
            return Entity.Texture;
        }
        set
        {
            Entity.Texture = value;
        }
    }

    /// <summary>
    /// The entity's manual texture name, which cAnimation2D rewrites on every update.
    /// </summary>
    public string TextureName
    {
        get
        {
            return Entity.ManualTextureName;
        }
        set
        {
            Entity.ManualTextureName = value;
        }
    }

    public override Vector2 Position2D
    {
        set
        {
            // 2D writes keep the depth in Z. The base field follows, so a ghost that moves by it
            // starts from where it was put.
            position2D = value;
            // Reading Position first keeps the node's current depth.
            Position = new Vector3(value.X, value.Y, Position.Z);
        }
        get
        {
            // Read from the node, so it reflects moves made through Position too.
            return new Vector2(Position.X, Position.Y);
        }
    }

    public override Vector2 Scale2D
    {
        set
        {
            // Y is copied into Z: writing (2,3) gives a node scale of (2,3,3).
            Scale = new Vector3(value.X, value.Y, value.Y);
        }
        get
        {
            return new Vector2(Scale.X, Scale.Y);
        }
    }

    #endregion
}
