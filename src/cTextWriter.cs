/*
 * Draws one string twice, the second copy one pixel down and right, scaled from 1024x768 reference
 * coordinates to the current back buffer and faded by a clamped alpha. Each instance loads its
 * font through its own ContentManager and listens for device resets to refresh the stored
 * back-buffer size.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;

/// <summary>
/// En esta clase se controlan aspectos sobre impresión de textos por pantalla en tiempo de ejecución.
/// </summary>
public class cTextWriter
{
    private cBase dBase;

    private float minFading = 0;
    private float maxFading = 1.0f;
    private float fading = 1.0f;

    public Color C1
    {
        set { color1 = value; }
    }

    public Color C2
    {
        set { color2 = value; }
    }

    public float MaxFading
    {
        set { maxFading = value; }
    }

    public void IncrementarFading(float f)
    {
        // The argument is in thousandths, so 250 adds 0.25, and it goes through the Fading setter,
        // so the result is clamped.
        Fading += f / 1000.0f;
    }

    public void DecrementarFading(float f)
    {
        Fading -= f / 1000.0f;
    }

    public float Fading
    {
        get { return this.fading; }
        // Clamped to [minFading, maxFading]. Setting MaxFading does not re-clamp the current value
        // until the next assignment here.
        set
        {
            fading = value;
            if (fading < minFading)
                fading = minFading;
            if (fading > maxFading)
                fading = maxFading;
        }
    }

    public enum cSize { z_14 = 14, z_18 = 18, z_24 = 24, z_32 = 32, z_40 = 40, z_48 = 48 }

    #region "Miembros de la clase"
    private string text = "";
    private Vector2 position;
    private Color color1 = Color.White;
    private Color color2 = Color.Black;
    int bbWidth;
    int bbHeight;
    SpriteFont spriteFont;
    ContentManager content; // el suyo, para no quitarle al juego el que ya tiene cargado
    #endregion

    public cTextWriter(cBase dBase, Vector2 position, cSize size)
    {
        this.dBase = dBase;
        this.position = position;
        // Both colours become black, replacing the field defaults. The font name takes the enum's
        // numeric value, so z_24 loads "Content/Font24".
        color1 = Color.Black;
        color2 = Color.Black;
        this.LoadContent("" + (int)size);
    }

    void GraphicsDevice_DeviceReset(object sender, EventArgs e)
    {
        bbWidth = dBase.Game.GraphicsDevice.PresentationParameters.BackBufferWidth;
        bbHeight = dBase.Game.GraphicsDevice.PresentationParameters.BackBufferHeight;
    }

    /// <summary>
    /// Loads the font through a ContentManager of its own and hooks DeviceReset on every
    /// construction. The handler is also called once by hand so the back-buffer size is known
    /// right away.
    /// </summary>
    protected void LoadContent(string size)
    {
        content = new Microsoft.Xna.Framework.Content.ContentManager(dBase.Game.Services);
        dBase.Game.GraphicsDevice.DeviceReset += new EventHandler<EventArgs>(this.GraphicsDevice_DeviceReset);
        this.GraphicsDevice_DeviceReset(null, null);
        spriteFont = content.Load<SpriteFont>("Content/Font" + size);
    }

    protected void UnloadContent()
    {
        // Unloads only what this instance's own ContentManager loaded, which is its font.
        content.Unload();
    }

    public string Text
    {
        get { return this.text; }
        set { this.text = value; }
    }


    public void Draw(SpriteBatch spriteBatch)
    {
        // Nothing is drawn at fading 0. X is scaled by width/1024 and Y by -height/768, so
        // (512,-384) on a 1280x720 buffer lands at (640,360). The second string is drawn after the
        // first, shifted by (1,1).
        if (fading > 0)
        {
            color1 = new Color(color1, fading);
            color2 = new Color(color2, fading);

            PresentationParameters pp = dBase.Game.GraphicsDevice.PresentationParameters;
            Vector2 newPosition = position * new Vector2(
                (float)pp.BackBufferWidth / 1024.0f,
                -(float)pp.BackBufferHeight / 768.0f);

            spriteBatch.DrawString(spriteFont, text, newPosition, color1);
            spriteBatch.DrawString(spriteFont, text, newPosition + new Vector2(1, 1), color2);
        }
    }
}
