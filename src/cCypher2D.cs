using Microsoft.Xna.Framework;

/// <summary>
/// Fixed-width number display made of dictionary digit sprites ("&lt;d&gt;_matura_&lt;style&gt;").
/// The number is right-aligned; leading slots show the blank "invisible_matura_&lt;style&gt;".
/// Slot i is centred at Position2D + (i * Scale2D.X, 0), and Scale2D is the size of one digit.
/// </summary>
public class cCypher2D
{
    private cBasic2DObject[] digits;

    private string style;
    private int currentValue;
    private int maxValue;

    private Vector2 position2D;
    private Vector2 scale2D;

    public cCypher2D(cBase b, Vector2 position, Vector2 scale, int numDigits, int RQG)
    {
        style = "60_blanco";
        currentValue = 0;
        position2D = position;
        scale2D = scale;

        // mayor valor representable: 10^N - 1
        maxValue = 1;
        for (int i = 0; i < numDigits; i++)
        {
            maxValue *= 10;
        }
        maxValue -= 1;

        digits = new cBasic2DObject[numDigits];
        for (int i = 0; i < numDigits; i++)
        {
            digits[i] = new cBasic2DObject(b, "invisible_matura_" + style, position + new Vector2(i * scale.X, 0), scale, RQG, true);
        }
    }

    /// <summary>
    /// Shows the value clamped to 0..10^N-1; 0 shows "0".
    /// </summary>
    public void SetValue(int value)
    {
        this.currentValue = MathHelper.Clamp(value, 0, maxValue);

        string text = this.currentValue.ToString();
        int blanks = digits.Length - text.Length;

        for (int i = 0; i < digits.Length; i++)
        {
            if (i < blanks)
            {
                digits[i].TextureName = "invisible_matura_" + style;
            }
            else
            {
                digits[i].TextureName = text[i - blanks] + "_matura_" + style;
            }
        }
    }

    /// <summary>
    /// Changes the digit style ("60_blanco", "60_rojo") and redraws the current value with it.
    /// </summary>
    public void SetFontStyle(string style)
    {
        this.style = style;
        SetValue(currentValue);
    }

    public float Fading
    {
        set
        {
            for (int i = 0; i < digits.Length; i++)
            {
                digits[i].Fading = value;
            }
        }
    }

    public Vector2 Position2D
    {
        set
        {
            position2D = value;
            PlaceDigits();
        }
    }

    public Vector2 Scale2D
    {
        set
        {
            scale2D = value;
            PlaceDigits();
        }
    }

    public int ViewIndex
    {
        set
        {
            for (int i = 0; i < digits.Length; i++)
            {
                digits[i].ViewIndex = value;
            }
        }
    }

    private void PlaceDigits()
    {
        for (int i = 0; i < digits.Length; i++)
        {
            digits[i].Scale2D = scale2D;
            digits[i].Position2D = position2D + new Vector2(i * scale2D.X, 0);
        }
    }
}
