using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

/// <summary>
/// Transform node of the 3D scene. It composes its own scale, rotation and position with the
/// parent's world matrix and hands the result to its child nodes and attached objects.
/// Never registered with SceneManager3D: the root node is built inside its constructor.
/// </summary>
public class SceneNode : cMovable3D
{
    private List<SceneNode> childList = new List<SceneNode>();
    private List<cMovable3D> attachedList = new List<cMovable3D>();

    // punto del mundo al que mira el eje +Y del nodo (solo gira sobre Z)
    private Vector3 lookAt;
    private bool lookAtActive;

    public SceneNode(cBase baseVariable)
        : base(baseVariable, 0, "sceneNode", false)
    {
        lookAt = Vector3.Zero;
        lookAtActive = false;
    }

    /// <summary>
    /// Creates a new node whose parent is this one.
    /// </summary>
    public SceneNode CreateChildSceneNode()
    {
        SceneNode child = new SceneNode(dBase);
        child.AddParent(this);
        childList.Add(child);
        return child;
    }

    /// <summary>
    /// Attaches an object (an Entity) so it receives this node's world matrix. The node's
    /// transform is left untouched.
    /// </summary>
    public void AttachObject(cMovable3D obj)
    {
        attachedList.Add(obj);
        obj.AddParent(this);
    }

    /// <summary>
    /// World point the node's +Y axis turns toward while LookAtActive, rotating about Z only.
    /// </summary>
    public Vector3 LookAt
    {
        set
        {
            lookAt = value;
            updateNeeded = true;
        }
    }

    public bool LookAtActive
    {
        set
        {
            lookAtActive = value;
            updateNeeded = true;
        }
    }

    /// <summary>
    /// Computed on demand from the parent chain, so it is current even between frames.
    /// </summary>
    public override Vector3 WorldPosition
    {
        get
        {
            return Vector3.Transform(position, ParentWorld);
        }
    }

    public override Vector2 WorldPosition2D
    {
        get
        {
            Vector3 wp = WorldPosition;
            return new Vector2(wp.X, wp.Y);
        }
    }

    /// <summary>
    /// Stores Scale * R * Translation * parent in LocalWorld and passes it down to the child
    /// nodes and the attached objects.
    /// </summary>
    public override void TakeHeritage(Matrix parentalMatrix)
    {
        localWorld = ComputeWorld(parentalMatrix);
        updateNeeded = false;

        for (int i = 0; i < childList.Count; i++)
        {
            childList[i].TakeHeritage(localWorld);
        }
        for (int i = 0; i < attachedList.Count; i++)
        {
            attachedList[i].TakeHeritage(localWorld);
        }
    }

    private Matrix ParentWorld
    {
        get
        {
            if (parent == null)
            {
                return Matrix.Identity;
            }
            return parent.ComputeWorld(parent.ParentWorld);
        }
    }

    private Matrix ComputeWorld(Matrix parentWorld)
    {
        Matrix r;

        if (lookAtActive)
        {
            // La traslacion del nodo no depende de su propia rotacion
            Vector3 wp = Vector3.Transform(position, parentWorld);
            float angle = (float)Math.Atan2(lookAt.Y - wp.Y, lookAt.X - wp.X);
            r = Matrix.CreateRotationZ(angle - MathHelper.PiOver2);
        }
        else
        {
            r = Matrix.CreateRotationX(rotation.X) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateRotationZ(rotation.Z);
        }

        return Matrix.CreateScale(scale) * r * Matrix.CreateTranslation(position) * parentWorld;
    }
}
