using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// On-screen text drawn with SceneManager2D's font. Position2D is the top-left corner in the
/// 1024x768 virtual space with Y pointing up.
/// </summary>
public class cTexto2D : cMovable2D
{
    private string texto;

    public cTexto2D(cBase b, int RQG)
        : base(b, RQG, "texto2D")
    {
        texto = "";
    }

    public string Texto
    {
        get
        {
            return texto;
        }
        set
        {
            texto = value;
        }
    }

    public override void Draw(cDrawMode mode, Effect effect)
    {
        SpriteFont font = dBase.SceneManager2D.Font;

        if (Fading <= 0 || string.IsNullOrEmpty(texto) || font == null)
        {
            return;
        }

        // Misma conversion que cTextWriter: (200, -100) a 1280x720 da (250, 93.75)
        PresentationParameters pp = dBase.GraphicsDevice.PresentationParameters;
        Vector2 newPosition = Position2D * new Vector2(
            (float)pp.BackBufferWidth / 1024.0f,
            -(float)pp.BackBufferHeight / 768.0f);

        dBase.SpriteBatch.DrawString(font, texto, newPosition, new Color(DiffuseColor.X, DiffuseColor.Y, DiffuseColor.Z, Fading));
    }
}
