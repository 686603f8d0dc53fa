using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// A model drawn by SceneManager3D (drawable movable) with the world matrix its node hands down.
/// Unlit, with an optional manual texture, tinted by DiffuseColor and faded by Fading.
/// </summary>
public class Entity : cMovable3D
{
    private Model model;
    private Matrix[] bones;

    private bool castShadows;
    private bool textured;
    private bool manualTexture;
    private bool simplePlane;

    private bool useDictionary;
    private Texture2D texture;
    private string manualTextureName;

    private float drawingDistance;
    private bool cameraDependantForDrawing;

    // frustum compartido, solo se recalcula cuando cambia la matriz de la camara
    private static BoundingFrustum frustum = new BoundingFrustum(Matrix.Identity);

    public Entity(cBase b, string meshAssetName, string name, bool useDictionary)
        : base(b, 0, name, true)
    {
        this.useDictionary = useDictionary;
        model = dBase.ContentManager.Load<Model>(meshAssetName);

        castShadows = false;
        textured = false;
        manualTexture = false;
        simplePlane = false;
        texture = null;
        manualTextureName = "";
        drawingDistance = 10000f;
        cameraDependantForDrawing = false;
    }

    #region metodos de acceso a variables

    public override Model Model
    {
        get
        {
            return model;
        }
        set
        {
            model = value;
        }
    }

    public override bool CastShadows
    {
        get
        {
            return castShadows;
        }
        set
        {
            castShadows = value;
        }
    }

    public bool Textured
    {
        set
        {
            textured = value;
        }
    }

    public bool ManualTexture
    {
        set
        {
            manualTexture = value;
        }
    }

    public bool SimplePlane
    {
        set
        {
            simplePlane = value;
        }
    }

    public Texture2D Texture
    {
        get
        {
            return texture;
        }
        set
        {
            texture = value;
        }
    }

    /// <summary>
    /// Stores the name as given. With the dictionary a miss leaves the texture null (not drawn);
    /// otherwise the texture is loaded now through the active content manager, on every set.
    /// </summary>
    public string ManualTextureName
    {
        get
        {
            return manualTextureName;
        }
        set
        {
            manualTextureName = value;

            if (useDictionary)
            {
                dBase.TextureDictionary.TryGetValue(manualTextureName, out texture);
            }
            else
            {
                texture = dBase.ContentManager.Load<Texture2D>(dBase.TexturePrefix + manualTextureName);
            }
        }
    }

    public float DrawingDistance
    {
        get
        {
            return drawingDistance;
        }
        set
        {
            drawingDistance = value;
        }
    }

    /// <summary>
    /// When true the entity is also skipped if it lies outside the camera's frustum.
    /// </summary>
    public bool CameraDependantForDrawing
    {
        get
        {
            return cameraDependantForDrawing;
        }
        set
        {
            cameraDependantForDrawing = value;
        }
    }

    #endregion

    /// <summary>
    /// Draws the model through the current camera. The mode and effect are ignored.
    /// </summary>
    public override void Draw(cDrawMode mode, Effect effect)
    {
        cCamera cam = dBase.SceneManager3D.ActualCamera;

        if (model == null || fading <= 0f || cam == null || !IsVisibleInTree())
        {
            return;
        }
        if (textured && manualTexture && texture == null)
        {
            return;
        }

        Vector3 center = localWorld.Translation;
        if (Vector3.Distance(cam.Position, center) > drawingDistance)
        {
            return;
        }

        Matrix view = cam.View;
        Matrix projection = cam.Projection;

        if (cameraDependantForDrawing)
        {
            Matrix viewProjection = view * projection;
            if (frustum.Matrix != viewProjection)
            {
                frustum.Matrix = viewProjection;
            }
            // radio: media diagonal del plano escalado
            float radius = 0.5f * new Vector2(localWorld.Right.Length(), localWorld.Up.Length()).Length();
            if (!frustum.Intersects(new BoundingSphere(center, radius)))
            {
                return;
            }
        }

        // SpriteBatch cambia los estados y no los restaura, asi que se fijan en cada dibujado
        GraphicsDevice device = dBase.GraphicsDevice;
        device.BlendState = alpha ? BlendState.NonPremultiplied : BlendState.Opaque;
        device.DepthStencilState = DepthStencilState.None;
        device.RasterizerState = RasterizerState.CullNone;
        device.SamplerStates[0] = SamplerState.LinearClamp;

        if (bones == null || bones.Length < model.Bones.Count)
        {
            bones = new Matrix[model.Bones.Count];
        }
        model.CopyAbsoluteBoneTransformsTo(bones);

        // El modelo es compartido por todas las entidades, asi que los parametros se fijan siempre
        foreach (ModelMesh mesh in model.Meshes)
        {
            foreach (Effect e in mesh.Effects)
            {
                BasicEffect basicEffect = e as BasicEffect;
                if (basicEffect == null)
                {
                    continue;
                }

                basicEffect.World = bones[mesh.ParentBone.Index] * localWorld;
                basicEffect.View = view;
                basicEffect.Projection = projection;
                basicEffect.LightingEnabled = false;
                basicEffect.TextureEnabled = textured;
                if (manualTexture)
                {
                    basicEffect.Texture = texture;
                }
                // BasicEffect multiplica el color por Alpha; se divide para que el color quede sin premultiplicar
                basicEffect.DiffuseColor = diffuseColor / fading;
                basicEffect.Alpha = fading;
            }
            mesh.Draw();
        }
    }

    private bool IsVisibleInTree()
    {
        if (!visible)
        {
            return false;
        }

        SceneNode node = parent;
        while (node != null)
        {
            if (!node.Visible)
            {
                return false;
            }
            node = node.GetParent();
        }
        return true;
    }
}
