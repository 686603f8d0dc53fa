// Audio XACT de relleno: escribe .xgs/.xwb/.xsb en blanco (todas las cues suenan una onda muda).
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Writes blank placeholder XACT audio: global settings (.xgs), a wave bank (.xwb) with one silent wave
/// and a sound bank (.xsb) whose every cue plays that wave. The layout is the one MonoGame 3.8.3's
/// AudioEngine, WaveBank and SoundBank readers parse; only the fields they read carry values.
/// </summary>
public static class Xact
{
    // La onda muda: 0.1 s de PCM 16 bits mono a 22050 Hz
    private const int FRECUENCIA = 22050;
    private const int MUESTRAS = 2205;
    private const int BYTES_ONDA = MUESTRAS * 2;
    private const byte CERO_DB = 0xb4; // volumen XACT de 0 dB

    /// <summary>
    /// Writes carpetaAudio/nombre.xgs, nombre.xwb (wave bank "nombre") and nombre.xsb (one cue per name).
    /// </summary>
    public static void Escribir(string carpetaAudio, string nombre, IList<string> cues)
    {
        Directory.CreateDirectory(carpetaAudio);
        EscribirXgs(Path.Combine(carpetaAudio, nombre + ".xgs"));
        EscribirXwb(Path.Combine(carpetaAudio, nombre + ".xwb"), nombre);
        EscribirXsb(Path.Combine(carpetaAudio, nombre + ".xsb"), nombre, cues);
    }

    /// <summary>
    /// Global settings: one category ("Default"), no variables, RPC curves or DSP presets.
    /// </summary>
    private static void EscribirXgs(string fichero)
    {
        const int CATEGORIAS = 77;               // fin de la cabecera
        const int NOMBRES_CATEGORIAS = CATEGORIAS + 10;   // tras la unica categoria

        using (BinaryWriter w = new BinaryWriter(File.Create(fichero)))
        {
            w.Write(0x46534758u);                // "XGSF"
            w.Write((ushort)0);                  // tool version
            w.Write((ushort)42);                 // format version
            w.Write((ushort)0);                  // crc (MonoGame does not check it)
            w.Write(0L);                         // last modified
            w.Write((byte)0);                    // platform
            w.Write((ushort)1);                  // categories
            w.Write((ushort)0);                  // variables
            w.Write(0);                          // two unknown shorts
            w.Write((ushort)0);                  // RPC curves
            w.Write((ushort)0);                  // DSP presets
            w.Write((ushort)0);                  // DSP parameters
            w.Write(CATEGORIAS);
            w.Write(0);                          // variables offset
            w.Write(new byte[16]);               // unknown, category name index, unknown, variable name index
            w.Write(NOMBRES_CATEGORIAS);
            w.Write(new byte[16]);               // variable names, RPC, DSP presets, DSP parameters offsets

            // Categoria 0: sin limite de instancias, sin fundidos, 0 dB
            w.Write((byte)0xff);                 // max instances
            w.Write((ushort)0);                  // fade in
            w.Write((ushort)0);                  // fade out
            w.Write((byte)0);                    // instance flags
            w.Write((ushort)0);                  // unknown
            w.Write(CERO_DB);
            w.Write((byte)0);                    // visibility flags

            w.Write(Encoding.ASCII.GetBytes("Default\0"));
        }
    }

    /// <summary>
    /// In-memory wave bank (version 46) holding one silent PCM wave.
    /// </summary>
    private static void EscribirXwb(string fichero, string nombre)
    {
        const int DATOS_BANCO = 52;              // tras la cabecera y los 5 segmentos
        const int METADATOS = DATOS_BANCO + 84;
        const int ONDAS = METADATOS + 24;
        // Formato compacto: codec PCM (0), canales, frecuencia, alineacion de bloque, 16 bits
        const uint FORMATO = (1u << 2) | ((uint)FRECUENCIA << 5) | (2u << 23) | (1u << 31);

        using (BinaryWriter w = new BinaryWriter(File.Create(fichero)))
        {
            w.Write(Encoding.ASCII.GetBytes("WBND"));
            w.Write(46);                         // version
            w.Write(44);                         // header version
            // Segmentos: datos del banco, metadatos, tablas de busqueda, nombres, datos de onda
            w.Write(DATOS_BANCO); w.Write(84);
            w.Write(METADATOS); w.Write(24);
            w.Write(0); w.Write(0);
            w.Write(0); w.Write(0);
            w.Write(ONDAS); w.Write(BYTES_ONDA);

            w.Write(0);                          // flags: in memory, no entry names, not compact
            w.Write(1);                          // entries
            w.Write(Rellenar(nombre, 64));
            w.Write(24);                         // metadata element size
            w.Write(0);                          // entry name element size
            w.Write(4);                          // alignment

            w.Write(MUESTRAS << 4);              // flags and duration (unused by MonoGame)
            w.Write(FORMATO);
            w.Write(0);                          // offset in the wave data segment
            w.Write(BYTES_ONDA);
            w.Write(0);                          // loop start
            w.Write(0);                          // loop length

            w.Write(new byte[BYTES_ONDA]);
        }
    }

    /// <summary>
    /// Sound bank: one simple sound (wave 0 of wave bank "nombre") shared by one simple cue per name.
    /// </summary>
    private static void EscribirXsb(string fichero, string nombre, IList<string> cues)
    {
        const int BANCOS = 74;                   // fin de la cabecera
        const int SONIDO = BANCOS + 64;
        const int CUES = SONIDO + 12;

        MemoryStream tabla = new MemoryStream();
        foreach (string cue in cues)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(cue + "\0");
            tabla.Write(bytes, 0, bytes.Length);
        }

        using (BinaryWriter w = new BinaryWriter(File.Create(fichero)))
        {
            w.Write(0x4B424453u);                // "SDBK"
            w.Write((ushort)0);                  // tool version
            w.Write((ushort)43);                 // format version
            w.Write((ushort)0);                  // crc (MonoGame does not check it)
            w.Write(0L);                         // last modified
            w.Write((byte)0);                    // platform
            w.Write((ushort)cues.Count);         // simple cues
            w.Write((ushort)0);                  // complex cues
            w.Write((ushort)0);                  // unknown
            w.Write((ushort)cues.Count);         // total cues
            w.Write((byte)1);                    // wave banks
            w.Write((ushort)1);                  // sounds
            w.Write((ushort)tabla.Length);       // cue name table length
            w.Write((ushort)0);                  // unknown
            w.Write(CUES);
            w.Write(0);                          // complex cues offset
            w.Write(CUES + cues.Count * 5);      // cue names offset
            w.Write(new byte[12]);               // unknown, variation tables, unknown
            w.Write(BANCOS);
            w.Write(new byte[8]);                // cue name hash table and values
            w.Write(SONIDO);

            w.Write(Rellenar(nombre, 64));

            // El sonido: simple (una onda), categoria 0, 0 dB, sin RPC ni DSP
            w.Write((byte)0);                    // flags
            w.Write((ushort)0);                  // category
            w.Write(CERO_DB);
            w.Write((short)0);                   // pitch
            w.Write((byte)0);                    // priority
            w.Write((ushort)0);                  // filter
            w.Write((ushort)0);                  // track
            w.Write((byte)0);                    // wave bank

            // Cues simples: todas apuntan al mismo sonido
            for (int i = 0; i < cues.Count; i++)
            {
                w.Write((byte)0);                // flags
                w.Write(SONIDO);
            }

            w.Write(tabla.ToArray());
        }
    }

    /// <summary>
    /// The name as UTF-8 bytes padded with zeros to a fixed size.
    /// </summary>
    private static byte[] Rellenar(string texto, int tamano)
    {
        byte[] bytes = new byte[tamano];
        Encoding.UTF8.GetBytes(texto, 0, texto.Length, bytes, 0);
        return bytes;
    }
}
