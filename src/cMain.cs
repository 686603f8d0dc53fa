using Microsoft.Xna.Framework;
#if WINDOWS
using System.Windows.Forms;
#endif
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using SpriteSheetRuntime;
using System.Xml.Serialization;

public class cSound
{
    public enum cSoundState { playing, paused, stopped };

    private cBase dBase;
    private cSound.cSoundState soundState;
    private Cue soundCue;
    private string soundName;

    public cSound(cBase baseVariable, string name)
    {
        dBase = baseVariable;
        soundName = name;
        soundCue = dBase.SoundManager.SoundBank.GetCue(soundName);

        soundState = cSoundState.stopped;
        dBase.SoundManager.AddSound(this);

        Stop();
    }

    public void Play()
    {
        if (soundCue.IsPlaying == false)
        {
            soundCue = dBase.SoundManager.SoundBank.GetCue(soundName);
            soundCue.Play();
            soundState = cSoundState.playing;
        }
    }

    public void RestartAndPlay()
    {
        Stop();
        Play();
    }

    public void DoLoop()
    {
        if (soundCue.IsPlaying == false)
        {
            RestartAndPlay();
        }
    }

    public void Stop()
    {
        if (soundCue.IsStopped == false)
        {
            soundCue.Stop(AudioStopOptions.Immediate);
            soundState = cSoundState.stopped;
        }
    }

    public void Pause()
    {
        if (soundCue.IsPaused == false)
        {
            soundCue.Pause();
            soundState = cSoundState.paused;
        }
    }

    public bool IsPlaying()
    {
        return soundCue.IsPlaying;
    }

    public bool IsStopped()
    {
        return soundCue.IsStopped;
    }

    public bool IsPaused()
    {
        return soundCue.IsPaused;
    }

    public cSoundState SoundState
    {
        get 
        {
            return soundState;
        }
        set 
        {
            soundState = value;
        }
    }
}

public class animLimits
{
    public int X;
    public int Y;
    public int Z;

    public animLimits(int x, int y, int z)
    {
        this.X = x;
        this.Y = y;
        this.Z = z;
    }
}
