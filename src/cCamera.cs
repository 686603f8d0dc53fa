using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Perspective camera with its own viewport. It registers itself with SceneManager3D, starts
/// full-screen and becomes the actual camera when there is none yet.
/// </summary>
public class cCamera
{
    private cBase dBase;

    private Vector3 position;
    private Vector3 lookAt;

    private Vector2 viewportSize;
    private Vector2 viewportPosition;
    private bool viewportActive;
    private float aspectRatio;

    private Matrix view;
    private Matrix projection;

    // campo de vision y planos de recorte
    private const float FieldOfView = MathHelper.PiOver4;
    private const float NearPlane = 1f;
    private const float FarPlane = 100000f;

    public cCamera(cBase b, Vector3 position, Vector3 lookAt, bool active, string name)
    {
        dBase = b;
        this.position = position;
        this.lookAt = lookAt;

        // pantalla completa desde el principio: la logica fija el viewport varios frames despues
        viewportActive = active;
        viewportPosition = Vector2.Zero;
        viewportSize = dBase.Basics.RealResolution;
        aspectRatio = viewportSize.X / viewportSize.Y;

        Update();

        dBase.SceneManager3D.AddCamera(this);
        if (dBase.SceneManager3D.ActualCamera == null)
        {
            dBase.SceneManager3D.ActualCamera = this;
        }
    }

    #region metodos de acceso a variables

    public Vector3 Position
    {
        get
        {
            return position;
        }
        set
        {
            position = value;
            Update();
        }
    }

    /// <summary>
    /// Target point the camera looks at.
    /// </summary>
    public Vector3 LookAt
    {
        get
        {
            return lookAt;
        }
        set
        {
            lookAt = value;
            Update();
        }
    }

    /// <summary>
    /// Viewport size in pixels.
    /// </summary>
    public Vector2 ViewportSize
    {
        get
        {
            return viewportSize;
        }
        set
        {
            viewportSize = value;
        }
    }

    /// <summary>
    /// Viewport top-left corner in pixels.
    /// </summary>
    public Vector2 ViewportPosition
    {
        get
        {
            return viewportPosition;
        }
        set
        {
            viewportPosition = value;
        }
    }

    public bool ViewportActive
    {
        get
        {
            return viewportActive;
        }
        set
        {
            viewportActive = value;
        }
    }

    public float AspectRatio
    {
        get
        {
            return aspectRatio;
        }
        set
        {
            aspectRatio = value;
            Update();
        }
    }

    public Viewport Viewport
    {
        get
        {
            return new Viewport((int)viewportPosition.X, (int)viewportPosition.Y, (int)viewportSize.X, (int)viewportSize.Y);
        }
    }

    public Matrix View
    {
        get
        {
            return view;
        }
    }

    public Matrix Projection
    {
        get
        {
            return projection;
        }
    }

    #endregion

    /// <summary>
    /// Recomputes View and Projection. The forced aspect ratio of cBase wins while it is active.
    /// </summary>
    public void Update()
    {
        float ar = dBase.ManualAspectRatioActive ? dBase.ManualAspectRatioValue : aspectRatio;

        view = Matrix.CreateLookAt(position, lookAt, Vector3.Up);
        projection = Matrix.CreatePerspectiveFieldOfView(FieldOfView, ar, NearPlane, FarPlane);
    }
}
