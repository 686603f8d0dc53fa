/*
 * Base for 3D scene objects. It tags itself as movable3D, registers with the 3D scene manager only
 * when drawable, and keeps one parent node that can be set just once. Its shadow and model
 * properties return false and null and ignore writes.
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

public class cMovable3D : cGenericMovable
{
    // el parent es el scenenode que lo contiene
    protected SceneNode parent;

    // constructor
    public cMovable3D(cBase baseVariable, int RQG, string movName, bool drawable) : base(baseVariable, RQG, movName)
	{
        MovableType = cGenericMovable.cMovableType.movable3D;
        if (drawable)
        {
            // Only drawable instances are added; cObject passes false here.
            dBase.SceneManager3D.AddMovable(this);
        }
        parent = null;
	}

    public virtual void AddParent(SceneNode node)
    {
        // The first parent sticks, and later calls are ignored while it is non-null.
        if (parent == null)
        {
            parent = node;
        }
    }

    public virtual SceneNode GetParent()
    {
        return parent;
    }

    #region metodos de acceso a variables

    // metodos de instanciacion de Model

    public virtual bool CastShadows
    {
        get
        {
            return false;
        }
        set
        {
        }
    }

    //metodos de cambio de modelo
    public virtual Model Model
    {
        get
        {
            return null;
        }
        set
        {
        }
    }

    #endregion
}
