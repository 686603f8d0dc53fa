// Stand-in for the XNA SpriteSheet sample's runtime (SpriteSheetRuntime): reads the sheets written by tools/Placeholders.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SpriteSheetRuntime
{
    /// <summary>
    /// One texture holding many named sprites, each one a rectangle of the texture.
    /// </summary>
    public class SpriteSheet
    {
        private Texture2D texture;
        private List<Rectangle> spriteRectangles;
        private Dictionary<string, int> spriteNames;

        /// <summary>
        /// Builds the sheet from its texture, its rectangles and the name -> rectangle index map.
        /// </summary>
        public SpriteSheet(Texture2D texture, List<Rectangle> spriteRectangles, Dictionary<string, int> spriteNames)
        {
            this.texture = texture;
            this.spriteRectangles = spriteRectangles;
            this.spriteNames = spriteNames;
        }

        /// <summary>
        /// The texture that holds every sprite of the sheet.
        /// </summary>
        public Texture2D Texture
        {
            get { return texture; }
        }

        /// <summary>
        /// The rectangle of the sprite stored under that name. Throws KeyNotFoundException on a name
        /// the sheet does not hold.
        /// </summary>
        public Rectangle SourceRectangle(string spriteName)
        {
            int spriteIndex;
            if (!spriteNames.TryGetValue(spriteName, out spriteIndex))
            {
                throw new KeyNotFoundException("The sprite sheet has no sprite named '" + spriteName + "'.");
            }
            return spriteRectangles[spriteIndex];
        }
    }

    /// <summary>
    /// Reads a SpriteSheet from an .xnb. Layout after the type reader index: int width, int height,
    /// width*height Color pixels (R, G, B, A bytes, row by row); int rectangle count, then X, Y,
    /// Width, Height (int each) per rectangle; int name count, then per name a string and the int
    /// index of its rectangle.
    /// </summary>
    public class SpriteSheetReader : ContentTypeReader<SpriteSheet>
    {
        protected override SpriteSheet Read(ContentReader input, SpriteSheet existingInstance)
        {
            int width = input.ReadInt32();
            int height = input.ReadInt32();
            byte[] pixels = input.ReadBytes(width * height * 4);

            IGraphicsDeviceService graphics = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            Texture2D texture = new Texture2D(graphics.GraphicsDevice, width, height, false, SurfaceFormat.Color);
            texture.SetData(pixels);

            int rectangleCount = input.ReadInt32();
            List<Rectangle> rectangles = new List<Rectangle>(rectangleCount);
            for (int i = 0; i < rectangleCount; i++)
            {
                int x = input.ReadInt32();
                int y = input.ReadInt32();
                int w = input.ReadInt32();
                int h = input.ReadInt32();
                rectangles.Add(new Rectangle(x, y, w, h));
            }

            int nameCount = input.ReadInt32();
            Dictionary<string, int> names = new Dictionary<string, int>(nameCount);
            for (int i = 0; i < nameCount; i++)
            {
                string name = input.ReadString();
                names.Add(name, input.ReadInt32());
            }

            return new SpriteSheet(texture, rectangles, names);
        }
    }
}
