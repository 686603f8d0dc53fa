/*
 * Plays a numbered texture sequence on a 2D plane. Each frame's texture name is the base name plus
 * a four-digit, zero-padded index. UpdateTexture moves that index forward with a time accumulator.
 * Play, Stop and Pause set one of three flags, and Update, called once per cycle, reads them to
 * decide whether to advance, rewind or hold the frame. When the index reaches the upper limit it
 * wraps to the lower limit or stays at the upper one. The animation then marks itself ended and
 * stops unless looping is set.
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

public class cAnimation2D : cObject2D
{
    /// <summary>
    /// Step added to the frame index on each advance; it also divides the speed, so a larger step
    /// advances less often but skips frames.
    /// </summary>
    private int animationPlayOffset;
    
    /// <summary>
    /// X is the first frame, Y the last frame and Z the speed, which the constructor and the
    /// AnimationLimits setter copy into speed.
    /// </summary>
    private animLimits animationLimits;
    private int actualAnimation;
    private string baseTextureName;

    private float speed;
    /// <summary>
    /// Grows by speed * FSpeed / animationPlayOffset per playing update and resets to 0 at 1000,
    /// discarding any overshoot.
    /// </summary>
    private float timeController;
    /// <summary>
    /// All three flags start false, so until Play, Stop or Pause is called UpdateTexture only
    /// reapplies the current frame's texture.
    /// </summary>
    private bool play;
    private bool stop;
    private bool pause;
    private bool loop;
    /// <summary>
    /// Set only on the update that reaches the last frame; cleared by the next playing update, by
    /// Restart, or by new limits.
    /// </summary>
    private bool ended;

    private string prefijo;
    private string numTexString;

    /// <summary>
    /// Starts true, so reaching the end rewinds to X; when false the index holds at Y.
    /// </summary>
    private bool restartAtTheEnd;

    //constructor
    public cAnimation2D(cBase baseVariable, SceneNode mainNode, string malla, string name, animLimits limits, Vector2 pos, Vector2 sca, int RQG, bool dictionary)
        : base(baseVariable, mainNode, malla, pos, sca, true, RQG, dictionary)
    {
        baseTextureName = name;
        animationLimits = limits;
        speed = animationLimits.Z;
        actualAnimation = animationLimits.X;
        animationPlayOffset = 1;
        restartAtTheEnd = true;

        // si no se usan diccionarios, cargar todas las texturas
        if (!dictionary)
        {
            // Each frame name is assigned in turn from X to Y inclusive, which leaves TextureName
            // at frame Y until the first update reapplies actualAnimation.
            for (int i = animationLimits.X; i <= animationLimits.Y; i++)
            {
                SetTextureByIndex(i);
            }
        }
    }

    #region Acceso a variables

    public bool RestartAtTheEnd
    {
        get
        {
            return restartAtTheEnd;
        }
        set
        {
            restartAtTheEnd = value;
        }
    }

    public int ActualAnimation
    {
        get
        {
            return actualAnimation;
        }
        set
        {
            actualAnimation = value;
        }
    }

    public int AnimationPlayOffset
    {
        get
        {
            return animationPlayOffset;
        }
        set
        {
            animationPlayOffset = value;
        }
    }

    public string BaseTextureName
    {
        get
        {
            return baseTextureName;
        }
        set
        {
            baseTextureName = value;
        }
    }

    //actualizar textura
    private void UpdateTexture()
    {
        if (play)
        {
            ended = false;
            // Example if FSpeed is 16 with speed 15 and offset 1: it adds 240 per update and
            // reaches 1000 on the 5th update. With offset 2 it adds 120, advances on the 9th
            // update and moves two frames, so the overall index rate stays about the same.
            timeController += speed * dBase.FSpeed / animationPlayOffset;
            if (timeController >= 1000)
            {
                timeController = 0;
                actualAnimation += animationPlayOffset;
                // Because the test is >=, with X=0 and Y=15 the index 15 becomes 0 on the same
                // tick when restarting, so frame Y shows only when restartAtTheEnd is false.
                if (actualAnimation >= animationLimits.Y)
                {
                    if (restartAtTheEnd)
                    {
                        actualAnimation = animationLimits.X;
                    }
                    else
                    {
                        actualAnimation = animationLimits.Y;
                    }
                    ended = true;
                    if (!loop)
                    {
                        // Stop raises the stop flag, so the next update takes the stop branch and
                        // rewinds to X if restartAtTheEnd is set.
                        Stop();
                    }
                }
            }
        }
        else if (stop)
        {
            timeController = 0;
            if (restartAtTheEnd)
            {
                actualAnimation = animationLimits.X;
            }
        }
        else if (pause)
        {
            timeController = 0;
        }

        // Runs every update whatever the flags, so external writes to ActualAnimation or
        // BaseTextureName show on the next update.
        SetTextureByIndex(actualAnimation);
    }

    protected void SetActualTexture()
    {
        SetTextureByIndex(actualAnimation);
    }

    //cambiar la textura
    private void SetTextureByIndex(int index)
    {
        // The prefix pads the index to four digits: 7 gives "_0007", 42 gives "_0042", 1234 gives
        // "_1234"; so base "Destello" with 7 becomes "Destello_0007".
        prefijo = "_";
        if (index < 10)
        {
            prefijo = "_000";
        }
        else if (index < 100)
        {
            prefijo = "_00";
        }
        else if (index < 1000)
        {
            prefijo = "_0";
        }

        numTexString = Convert.ToString(index);
        prefijo = baseTextureName + prefijo + numTexString;

        TextureName = prefijo;
    }

    /// <summary>
    /// Rewinds and shows frame X at once without touching the play, stop or pause flags.
    /// </summary>
    public void Restart()
    {
        actualAnimation = animationLimits.X;
        SetTextureByIndex(actualAnimation);
        ended = false;
    }

    #endregion

    #region metodos de acceso a variables

    public animLimits AnimationLimits
    {
        get
        {
            return animationLimits;
        }
        set
        {
            // Assigning equal limits changes nothing, so the current frame and speed survive;
            // different limits rewind to the new X.
            if (animationLimits != value)
            {
                animationLimits = value;
                actualAnimation = animationLimits.X;
                speed = animationLimits.Z;
                ended = false;
            }
        }
    }

    #endregion

    #region Propiedades de la animacion

    public void Play()
    {
        play = true;
        stop = false;
        pause = false;
    }

    public void Stop()
    {
        play = false;
        stop = true;
        pause = false;
    }

    public void Pause()
    {
        play = false;
        stop = false;
        pause = true;
    }

    public void SetLoop(bool l)
    {
        loop = l;
    }

    public bool GetEndState()
    {
        return ended;
    }

    #endregion

    public bool IsPlaying()
    {
        return play;
    }

    public void SetAleatFrame()
    {
        // The new frame becomes the texture on the next Update, through UpdateTexture.
        ActualAnimation = dBase.Randomizer.GetRandomInt(AnimationLimits.X, AnimationLimits.Y);
    }

    #region propagacion a origenes

    public void Update()
    {
        // Callers must call this once per cycle, since nothing else advances the frame or applies
        // the texture.
        UpdateTexture(); //actualizar la textura animada en cada ciclo 
    }

    #endregion
}
