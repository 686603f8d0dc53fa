using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SOLDEVIO
{
    /// <summary>
    /// A 2D movable that registers itself with SceneManager2D, so cBase.Initialize must have run
    /// before one is built.
    /// </summary>
    public class cMovable2D : cGenericMovable
    {
        public cMovable2D(cBase baseVariable, int RQG2D, string movName)
            : base(baseVariable, RQG2D, movName)
        {
            MovableType = cGenericMovable.cMovableType.movable2D;

            // Registered from the constructor, so the object is in the 2D list before any subclass
            // constructor body has run.
            dBase.SceneManager2D.AddMovable2D(this); // añade este cMovable a la lista de movables del SceneManager2D

        }
    }
}
