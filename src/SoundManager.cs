using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

/// <summary>
/// The XACT audio project: engine, wave bank and sound bank, plus the list of every cSound made.
/// cBase creates it once the graphics device exists.
/// </summary>
public class SoundManager
{
    private AudioEngine audioEngine;
    private WaveBank waveBank;
    private SoundBank soundBank;
    private List<cSound> listaSonidos = new List<cSound>();

    public SoundManager()
    {
        audioEngine = new AudioEngine("Content/Audio/Juego.xgs");
        waveBank = new WaveBank(audioEngine, "Content/Audio/Juego.xwb");
        soundBank = new SoundBank(audioEngine, "Content/Audio/Juego.xsb");
    }

    /// <summary>
    /// The bank cSound takes its cues from.
    /// </summary>
    public SoundBank SoundBank
    {
        get { return soundBank; }
    }

    public void AddSound(cSound sonido)
    {
        listaSonidos.Add(sonido);
    }

    public void Update(GameTime gameTime)
    {
        audioEngine.Update();
    }
}
