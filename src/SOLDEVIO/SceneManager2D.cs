using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SOLDEVIO
{
    /// <summary>
    /// Owns the 2D movables and draws them after the 3D pass, in one SpriteBatch, by ascending
    /// RQG (a higher RQG is drawn on top). It also holds the font the texts use.
    /// </summary>
    public class SceneManager2D
    {
        private cBase dBase;

        private List<cGenericMovable> movableList = new List<cGenericMovable>();

        // contenedor propio con raiz vacia, como cTextWriter
        private ContentManager fontContentManager;
        private SpriteFont font;

        public SceneManager2D(cBase baseVariable)
        {
            dBase = baseVariable;
            font = null;
        }

        /// <summary>
        /// Called from the cMovable2D constructor, before the subclass constructor body: it only
        /// stores the movable.
        /// </summary>
        public void AddMovable2D(cMovable2D mov)
        {
            movableList.Add(mov);
        }

        /// <summary>
        /// Loads the font that cTexto2D draws with.
        /// </summary>
        public void Initialize()
        {
            fontContentManager = new ContentManager(dBase.Game.Services);
            font = fontContentManager.Load<SpriteFont>("Content/Font18");
        }

        public SpriteFont Font
        {
            get
            {
                return font;
            }
        }

        public void Update()
        {
            // nada que actualizar: la ordenacion se hace en cada PrepareForDraw
        }

        /// <summary>
        /// Stable sort by ascending RQG, every frame, so sprites with equal RQG keep their order.
        /// </summary>
        public void PrepareForDraw()
        {
            dBase.RQG2DOrderingThreadFinished = false;

            try
            {
                // insercion: estable y casi lineal porque la lista ya viene casi ordenada
                for (int i = 1; i < movableList.Count; i++)
                {
                    cGenericMovable mov = movableList[i];
                    int rqg = mov.RQG;
                    int j = i - 1;

                    while (j >= 0 && movableList[j].RQG > rqg)
                    {
                        movableList[j + 1] = movableList[j];
                        j--;
                    }
                    movableList[j + 1] = mov;
                }
            }
            finally
            {
                dBase.RQG2DOrderingThreadFinished = true;
            }
        }

        public void Draw()
        {
            SpriteBatch spriteBatch = dBase.SpriteBatch;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.LinearClamp,
                              DepthStencilState.None, RasterizerState.CullCounterClockwise);

            for (int i = 0; i < movableList.Count; i++)
            {
                cGenericMovable mov = movableList[i];
                if (mov.Visible && mov.Active)
                {
                    mov.Draw(cGenericMovable.cDrawMode.simple, null);
                }
            }

            spriteBatch.End();
        }
    }
}
