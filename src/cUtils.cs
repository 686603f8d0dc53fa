using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

/// <summary>
/// En esta clase encontraremos metodos varios utilizados a lo largo del desarrollo de este juego.
/// Clase de uso general para importantes funciones no relacionadas con la animación.
/// </summary>
public class cUtils
{
    private cBase dBase;
    private float distancia;
    private float alphaActual;

    public cUtils(cBase baseVariable)
    {
        dBase = baseVariable;
    }

    #region "Metodos de utilidad para animaciones"

    /// <summary>
    /// Obtienes el sufijo de una animación (Ej para farfetch_0000 darias un numero del 0 al 8
    /// y te retornaria farfetch_00XX
    /// </summary>
    /// <param name="i">Referencia [0..9999]</param>
    /// <returns>EL sufijo</returns>

    public string GetAnimationSuffix(int i)
    {
        if (i < 10)
            return "000" + i.ToString();
        if (i < 100)
            return "00" + i.ToString();
        if (i < 1000)
            return "0" + i.ToString();
        else if (i < 10000)
            return "" + i.ToString();
        else
            return "TOO LONG CYPHER";
    }


    #endregion

    #region "Métodos de carga de texturas"
    
    public Texture2D GetTextureFromSpriteSheet(SpriteSheetRuntime.SpriteSheet spriteSheet, 
        string textureName)
    {
        int widthTex     = spriteSheet.SourceRectangle(textureName).Width;
        int heightTex    = spriteSheet.SourceRectangle(textureName).Height;
        Texture2D result = new Texture2D(dBase.GraphicsDevice, 
                                            widthTex, heightTex, false, spriteSheet.Texture.Format);
        Color[] data     = new Color[widthTex * heightTex];

#if XBOX || WINDOWS_PHONE
        spriteSheet.Texture.GetData<Color>(
            0, new Rectangle(spriteSheet.SourceRectangle(textureName).Left, 
                             spriteSheet.SourceRectangle(textureName).Top , widthTex, heightTex), data, 0, 
            data.Length);
#else
        spriteSheet.Texture.GetData<Color>(
            0, spriteSheet.SourceRectangle(textureName), data, 0, 
            data.Length);
#endif
        result.SetData<Color>(
            0, 
            new Rectangle(0, 0, widthTex, heightTex), 
            data, 
            0, 
            data.Length);
        
        return result;
    }

    public Texture2D LoadTextureByNameAndSpriteSheetInDictionary(string textureName, 
        SpriteSheetRuntime.SpriteSheet spriteSheet)
    {
        dBase.LoadingTextureName = "fss::" + textureName;
#if XBOX || WINDOWS_PHONE
        return GetTextureFromSpriteSheet(spriteSheet, textureName.ToUpper());
#else
        return GetTextureFromSpriteSheet(spriteSheet, textureName);
#endif
    }

    public Texture2D LoadTextureByNameInDictionary(string dirName, string textureName)
    {
        dBase.LoadingTextureName = textureName;
        return dBase.ContentManager.Load<Texture2D>(textureName);
    }


    #endregion

    #region "Métodos de Colisión de Texturas por Color"

    /// <summary>
    /// Metodo de colisiones con array de texturas. Estos arrays han sido previamente generados
    /// anteriormente.
    /// </summary>
    /// <param name="array">El array a consultar.</param>
    /// <param name="color">El color a buscar en el array.</param>
    /// <param name="position">La posición real a usar. Este método calculará cuantizará internamente la posición para
    /// referenciar a [0..127]</param>
    /// <returns>Si o no el array tiene el color en la posición seleccionada</returns>

    public bool IsColorInCoordsInArrayOfTexture(Color[,] array, Vector4 color, Vector2 position, Vector2 sceneMaskScale)
    {
        Vector2 extraSize = sceneMaskScale - new Vector2(1024, 768);
        Vector2 finalPos = position - new Vector2(-extraSize.X / 2, extraSize.Y / 2);
        finalPos.X = finalPos.X * 128 / (1024 + extraSize.X);
        finalPos.Y = - finalPos.Y * 128 / (768 + extraSize.Y);
        
        if (finalPos.X < 0) return false;
        if (finalPos.Y < 0) return false;
        if (finalPos.X > 127) return false;
        if (finalPos.Y > 127) return false;
        if (float.IsNaN(finalPos.X)) return false;
        if (float.IsNaN(finalPos.Y)) return false;

        Color c = array[(int)finalPos.X, (int)finalPos.Y];
        bool result = true;
        if (color.X >= 0 && color.X != c.R) result = false;
        if (color.Y >= 0 && color.Y != c.G) result = false;
        if (color.Z >= 0 && color.Z != c.B) result = false;
        if (color.W >= 0 && color.W != c.A) result = false;

        return result;
    }

    public bool IsColorInCoordsInTextureBySceneMask(Vector4 color, Vector2 position, string textureName, Vector2 sceneMaskScale)
    {
        return false;
    }

    public bool IsColorInCoordsInTexture(Vector4 color, Vector2 position,
        string textureName, Vector2 sceneExtraSize)
    {
        return false;
    }


    /// <summary>
    /// Metodo muy lento que te retorna un array de la textura pasada.
    /// </summary>
    /// <param name="textureName"></param>
    /// <returns>El array donde los colores representados pueden ser consultados después.</returns>

    public Color[,] TextureTo2DArrayByName(string textureName)
    {
        Texture2D texture = dBase.ContentManager.Load<Texture2D>(dBase.TexturePrefix + textureName);
        return TextureTo2DArrayByTexture(texture);
    }

    /// <summary>
    /// Metodo muy lento que te retorna un array de la textura pasada.
    /// </summary>
    /// <param name="texture"></param>
    /// <returns>El array donde los colores representados pueden ser consultados después.</returns>

    public Color[,] TextureTo2DArrayByTexture(Texture2D texture)
    {
        Color[] actualArray = new Color[texture.Width * texture.Height];
        texture.GetData(actualArray);
        Color[,] result = new Color[texture.Width, texture.Height];
        for (int x = 0; x < texture.Width; ++x)
            for (int y = 0; y < texture.Height; ++y)
                result[x, y] = actualArray[x + y * texture.Width];

        return result;
    }


    public Texture2D NewLightPointByTexture(Vector2 pos, float radius, float attenuation, Color baseColor,
        Color pointColor, bool resetArray, bool getTextureData, Texture2D texture, bool inverse)
    {
        Color[,] actual = new Color[texture.Width, texture.Height];
        actual = NewLightPointedArrayByTexture(pos, radius, attenuation, baseColor,
            pointColor, resetArray, actual, getTextureData, texture, inverse);
        return dBase.Utils.ArrayToTextureByTexture(actual,texture);
    }

    public Color[,] NewLightPointedArrayByTexture(Vector2 pos, float radius, float attenuation, Color baseColor,
        Color pointColor, bool resetArray, Color[,] vector, bool getTextureData, Texture2D texture, bool inverse)
    {
        return vector;
    }

    #endregion

    public Texture2D ArrayToTextureByTexture(Color[,] array, Texture2D baseTexture)
    {
        return baseTexture;
    }
}
