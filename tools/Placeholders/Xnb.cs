using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using StbTrueTypeSharp;

/// <summary>
/// Writes the .xnb files MonoGame 3.8.3's content readers parse: Texture2D, Model, SpriteFont and the
/// SpriteSheet of stubs/SpriteSheet.cs. Only built-in readers are named, plus SpriteSheetReader.
/// </summary>
public static class Xnb
{
    private const string LECTOR_TEXTURA = "Microsoft.Xna.Framework.Content.Texture2DReader";
    private const string LECTOR_HOJA = "SpriteSheetRuntime.SpriteSheetReader, Juego";
    private const int SURFACE_COLOR = 0;

    /// <summary>
    /// Writes one .xnb: header, then the LZ4-compressed body (reader list, shared resource count,
    /// primary object and shared resources written by escribirCuerpo).
    /// </summary>
    private static void EscribirFichero(string ruta, string[] lectores, int compartidos, Action<BinaryWriter> escribirCuerpo)
    {
        MemoryStream cuerpo = new MemoryStream();
        using (BinaryWriter w = new BinaryWriter(cuerpo, Encoding.UTF8, true))
        {
            w.Write7BitEncodedInt(lectores.Length);
            foreach (string lector in lectores)
            {
                w.Write(lector);
                w.Write(0);                      // version del lector
            }
            w.Write7BitEncodedInt(compartidos);
            escribirCuerpo(w);
        }
        byte[] datos = cuerpo.ToArray();
        byte[] comprimidos = ComprimirLz4(datos);

        Directory.CreateDirectory(Path.GetDirectoryName(ruta));
        using (BinaryWriter f = new BinaryWriter(File.Create(ruta)))
        {
            f.Write(Encoding.ASCII.GetBytes("XNBd"));
            f.Write((byte)5);                    // version XNB
            f.Write((byte)0x40);                 // contenido LZ4
            f.Write(14 + comprimidos.Length);    // tamano total del fichero
            f.Write(datos.Length);               // tamano descomprimido
            f.Write(comprimidos);
        }
    }

    /// <summary>
    /// A Texture2D in SurfaceFormat.Color with one level; rgba holds R, G, B, A bytes row by row.
    /// </summary>
    public static void EscribirTextura(string ruta, int ancho, int alto, byte[] rgba)
    {
        EscribirFichero(ruta, new string[] { LECTOR_TEXTURA }, 0, delegate (BinaryWriter w)
        {
            w.Write7BitEncodedInt(1);
            EscribirDatosTextura(w, ancho, alto, rgba);
        });
    }

    private static void EscribirDatosTextura(BinaryWriter w, int ancho, int alto, byte[] rgba)
    {
        w.Write(SURFACE_COLOR);
        w.Write(ancho);
        w.Write(alto);
        w.Write(1);                              // niveles
        w.Write(rgba.Length);
        w.Write(rgba);
    }

    /// <summary>
    /// A SpriteSheet in the layout SpriteSheetReader reads: texture size and pixels, rectangles,
    /// then every name with the index of its rectangle.
    /// </summary>
    public static void EscribirHoja(string ruta, int ancho, int alto, byte[] rgba, IList<int[]> rectangulos, IList<string> nombres)
    {
        EscribirFichero(ruta, new string[] { LECTOR_HOJA }, 0, delegate (BinaryWriter w)
        {
            w.Write7BitEncodedInt(1);
            w.Write(ancho);
            w.Write(alto);
            w.Write(rgba);
            w.Write(rectangulos.Count);
            foreach (int[] r in rectangulos)
            {
                w.Write(r[0]);
                w.Write(r[1]);
                w.Write(r[2]);
                w.Write(r[3]);
            }
            w.Write(nombres.Count);
            for (int i = 0; i < nombres.Count; i++)
            {
                w.Write(nombres[i]);
                w.Write(i);
            }
        });
    }

    /// <summary>
    /// A Model: one bone, one mesh with one part, a 1x1 quad in the XY plane centred on the origin,
    /// facing +Z, with position, normal and texture coordinates (v = 0 at +Y, u = 0 at -X; invertido
    /// flips u). Its BasicEffect references the texture texturaRelativa, so TextureEnabled is on.
    /// </summary>
    public static void EscribirModelo(string ruta, bool invertido, string texturaRelativa)
    {
        string[] lectores = new string[]
        {
            "Microsoft.Xna.Framework.Content.ModelReader",
            "Microsoft.Xna.Framework.Content.StringReader",
            "Microsoft.Xna.Framework.Content.VertexBufferReader",
            "Microsoft.Xna.Framework.Content.VertexDeclarationReader",
            "Microsoft.Xna.Framework.Content.IndexBufferReader",
            "Microsoft.Xna.Framework.Content.BasicEffectReader"
        };
        string nombre = Path.GetFileNameWithoutExtension(ruta);
        // x, y, u, v de las cuatro esquinas: arriba-izquierda, arriba-derecha, abajo-izquierda, abajo-derecha
        float[] esquinas = new float[]
        {
            -0.5f, 0.5f, 0, 0,
            0.5f, 0.5f, 1, 0,
            -0.5f, -0.5f, 0, 1,
            0.5f, -0.5f, 1, 1
        };
        // Sentido horario visto desde +Z (la cara delantera de XNA)
        ushort[] indices = new ushort[] { 0, 1, 3, 0, 3, 2 };

        EscribirFichero(ruta, lectores, 3, delegate (BinaryWriter w)
        {
            w.Write7BitEncodedInt(1);            // ModelReader
            w.Write(1u);                         // huesos
            w.Write7BitEncodedInt(2);
            w.Write(nombre);
            EscribirIdentidad(w);
            w.Write((byte)0);                    // sin padre
            w.Write(0u);                         // sin hijos
            w.Write(1);                          // mallas
            w.Write7BitEncodedInt(2);
            w.Write(nombre);
            w.Write((byte)1);                    // hueso padre: el 0
            w.Write(0f);
            w.Write(0f);
            w.Write(0f);
            w.Write((float)Math.Sqrt(0.5));      // esfera que contiene el quad
            w.Write7BitEncodedInt(0);            // tag de la malla
            w.Write(1);                          // partes
            w.Write(0);                          // vertex offset
            w.Write(4);                          // vertices
            w.Write(0);                          // start index
            w.Write(2);                          // triangulos
            w.Write7BitEncodedInt(0);            // tag de la parte
            w.Write7BitEncodedInt(1);            // recurso compartido 1: vertices
            w.Write7BitEncodedInt(2);            // 2: indices
            w.Write7BitEncodedInt(3);            // 3: efecto
            w.Write((byte)1);                    // hueso raiz
            w.Write7BitEncodedInt(0);            // tag del modelo

            // Vertices: posicion, normal y coordenadas de textura (32 bytes)
            w.Write7BitEncodedInt(3);
            w.Write(32);
            w.Write(3);
            EscribirElemento(w, 0, 2, 0);        // Vector3, Position
            EscribirElemento(w, 12, 2, 3);       // Vector3, Normal
            EscribirElemento(w, 24, 1, 2);       // Vector2, TextureCoordinate
            w.Write(4u);
            for (int i = 0; i < 4; i++)
            {
                float u = esquinas[i * 4 + 2];
                w.Write(esquinas[i * 4]);
                w.Write(esquinas[i * 4 + 1]);
                w.Write(0f);
                w.Write(0f);
                w.Write(0f);
                w.Write(1f);
                w.Write(invertido ? 1 - u : u);
                w.Write(esquinas[i * 4 + 3]);
            }

            w.Write7BitEncodedInt(5);            // indices de 16 bits
            w.Write(true);
            w.Write(indices.Length * 2);
            foreach (ushort indice in indices)
            {
                w.Write(indice);
            }

            w.Write7BitEncodedInt(6);            // BasicEffect
            w.Write(texturaRelativa);
            EscribirVector(w, 1, 1, 1);          // difuso
            EscribirVector(w, 0, 0, 0);          // emisivo
            EscribirVector(w, 0, 0, 0);          // especular
            w.Write(16f);                        // potencia especular
            w.Write(1f);                         // alfa
            w.Write(false);                      // sin color por vertice
        });
    }

    private static void EscribirIdentidad(BinaryWriter w)
    {
        for (int i = 0; i < 16; i++)
        {
            w.Write(i % 5 == 0 ? 1f : 0f);
        }
    }

    private static void EscribirElemento(BinaryWriter w, int desplazamiento, int formato, int uso)
    {
        w.Write(desplazamiento);
        w.Write(formato);
        w.Write(uso);
        w.Write(0);                              // usage index
    }

    private static void EscribirVector(BinaryWriter w, float x, float y, float z)
    {
        w.Write(x);
        w.Write(y);
        w.Write(z);
    }

    /// <summary>
    /// A SpriteFont of ASCII 32..126 rasterised from a TrueType file at the given point size (96 dpi,
    /// as MonoGame's font importer does), default character '?'. The texture is white with the
    /// coverage in alpha (not premultiplied).
    /// </summary>
    public static unsafe void EscribirFuente(string ruta, string ficheroTtf, int puntos)
    {
        const int PRIMERO = 32;
        const int ULTIMO = 126;
        const int ANCHO_TEXTURA = 512;

        StbTrueType.stbtt_fontinfo fuente = StbTrueType.CreateFont(File.ReadAllBytes(ficheroTtf), 0);
        float escala = StbTrueType.stbtt_ScaleForMappingEmToPixels(fuente, puntos * 96f / 72f);
        int ascenso, descenso, separacion;
        StbTrueType.stbtt_GetFontVMetrics(fuente, &ascenso, &descenso, &separacion);
        int interlineado = (int)Math.Ceiling((ascenso - descenso + separacion) * escala);
        int linea = (int)Math.Round(ascenso * escala);

        List<int[]> cajas = new List<int[]>();       // x0, y0, x1, y1 de cada glifo
        List<int[]> glifos = new List<int[]>();      // rectangulo en la textura
        List<float[]> anchos = new List<float[]>();  // lado izquierdo, ancho, lado derecho
        int x = 0;
        int y = 0;
        int altoFila = 0;
        for (int c = PRIMERO; c <= ULTIMO; c++)
        {
            int x0, y0, x1, y1, avance, izquierda;
            StbTrueType.stbtt_GetCodepointBitmapBox(fuente, c, escala, escala, &x0, &y0, &x1, &y1);
            StbTrueType.stbtt_GetCodepointHMetrics(fuente, c, &avance, &izquierda);
            int ancho = x1 - x0;
            int alto = y1 - y0;
            if (x + ancho + 1 > ANCHO_TEXTURA)
            {
                x = 0;
                y += altoFila + 1;
                altoFila = 0;
            }
            cajas.Add(new int[] { x0, y0, x1, y1 });
            glifos.Add(new int[] { x, y, ancho, alto });
            anchos.Add(new float[] { x0, ancho, avance * escala - x0 - ancho });
            x += ancho + 1;
            altoFila = Math.Max(altoFila, alto);
        }
        int altoTextura = y + altoFila;

        byte[] cobertura = new byte[ANCHO_TEXTURA * altoTextura];
        fixed (byte* p = cobertura)
        {
            for (int c = PRIMERO; c <= ULTIMO; c++)
            {
                int[] g = glifos[c - PRIMERO];
                if (g[2] > 0 && g[3] > 0)
                {
                    StbTrueType.stbtt_MakeCodepointBitmap(fuente, p + g[1] * ANCHO_TEXTURA + g[0], g[2], g[3], ANCHO_TEXTURA, escala, escala, c);
                }
            }
        }
        byte[] rgba = new byte[cobertura.Length * 4];
        for (int i = 0; i < cobertura.Length; i++)
        {
            rgba[i * 4] = 255;
            rgba[i * 4 + 1] = 255;
            rgba[i * 4 + 2] = 255;
            rgba[i * 4 + 3] = cobertura[i];
        }

        string[] lectores = new string[]
        {
            "Microsoft.Xna.Framework.Content.SpriteFontReader",
            LECTOR_TEXTURA,
            "Microsoft.Xna.Framework.Content.ListReader`1[[Microsoft.Xna.Framework.Rectangle, Microsoft.Xna.Framework]]",
            "Microsoft.Xna.Framework.Content.RectangleReader",
            "Microsoft.Xna.Framework.Content.ListReader`1[[System.Char, mscorlib]]",
            "Microsoft.Xna.Framework.Content.CharReader",
            "Microsoft.Xna.Framework.Content.ListReader`1[[Microsoft.Xna.Framework.Vector3, Microsoft.Xna.Framework]]",
            "Microsoft.Xna.Framework.Content.Vector3Reader"
        };
        int total = ULTIMO - PRIMERO + 1;
        EscribirFichero(ruta, lectores, 0, delegate (BinaryWriter w)
        {
            w.Write7BitEncodedInt(1);
            w.Write7BitEncodedInt(2);
            EscribirDatosTextura(w, ANCHO_TEXTURA, altoTextura, rgba);
            w.Write7BitEncodedInt(3);
            w.Write(total);
            foreach (int[] g in glifos)
            {
                w.Write(g[0]);
                w.Write(g[1]);
                w.Write(g[2]);
                w.Write(g[3]);
            }
            // Recorte: el glifo se dibuja bajado y0 respecto a la linea base; alto = interlineado
            w.Write7BitEncodedInt(3);
            w.Write(total);
            for (int i = 0; i < total; i++)
            {
                w.Write(0);
                w.Write(linea + cajas[i][1]);
                w.Write(glifos[i][2]);
                w.Write(interlineado);
            }
            w.Write7BitEncodedInt(5);
            w.Write(total);
            for (int c = PRIMERO; c <= ULTIMO; c++)
            {
                w.Write((char)c);
            }
            w.Write(interlineado);
            w.Write(0f);                         // espaciado
            w.Write7BitEncodedInt(7);
            w.Write(total);
            foreach (float[] a in anchos)
            {
                EscribirVector(w, a[0], a[1], a[2]);
            }
            w.Write(true);
            w.Write('?');
        });
    }

    /// <summary>
    /// LZ4 block compression (greedy, 64 KB window), the stream MonoGame's Lz4DecoderStream reads.
    /// </summary>
    public static byte[] ComprimirLz4(byte[] datos)
    {
        MemoryStream salida = new MemoryStream();
        int[] tabla = new int[1 << 16];
        for (int i = 0; i < tabla.Length; i++)
        {
            tabla[i] = -1;
        }
        int inicioLiterales = 0;
        int pos = 0;
        // LZ4: las ultimas 5 posiciones son literales y ninguna coincidencia empieza en los ultimos 12 bytes
        int limite = datos.Length - 12;
        while (pos < limite)
        {
            uint cuatro = BitConverter.ToUInt32(datos, pos);
            int hash = (int)((cuatro * 2654435761u) >> 16);
            int candidato = tabla[hash];
            tabla[hash] = pos;
            if (candidato >= 0 && pos - candidato <= 65535 && BitConverter.ToUInt32(datos, candidato) == cuatro)
            {
                int largo = 4;
                int maximo = datos.Length - 5 - pos;
                while (largo < maximo && datos[candidato + largo] == datos[pos + largo])
                {
                    largo++;
                }
                EscribirSecuencia(salida, datos, inicioLiterales, pos - inicioLiterales, pos - candidato, largo);
                pos += largo;
                inicioLiterales = pos;
            }
            else
            {
                pos++;
            }
        }
        EscribirSecuencia(salida, datos, inicioLiterales, datos.Length - inicioLiterales, 0, 0);
        return salida.ToArray();
    }

    /// <summary>
    /// One LZ4 sequence: token, literals, then (unless largo is 0, the last sequence) the offset and
    /// the extra match length.
    /// </summary>
    private static void EscribirSecuencia(MemoryStream s, byte[] datos, int inicio, int literales, int distancia, int largo)
    {
        int extraCoincidencia = largo > 0 ? largo - 4 : 0;
        s.WriteByte((byte)((Math.Min(literales, 15) << 4) | Math.Min(extraCoincidencia, 15)));
        EscribirLargo(s, literales);
        s.Write(datos, inicio, literales);
        if (largo > 0)
        {
            s.WriteByte((byte)distancia);
            s.WriteByte((byte)(distancia >> 8));
            EscribirLargo(s, extraCoincidencia);
        }
    }

    private static void EscribirLargo(MemoryStream s, int largo)
    {
        if (largo < 15)
        {
            return;
        }
        largo -= 15;
        while (largo >= 255)
        {
            s.WriteByte(255);
            largo -= 255;
        }
        s.WriteByte((byte)largo);
    }
}
