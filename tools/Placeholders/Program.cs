/*
 * Reads a line-based manifest from the program's own folder and writes content files under the
 * output folder. A carpeta line sets the subfolder for the lines after it. textura, malla and
 * fuente lines each write a file straight away, hoja lines collect frames into sheets keyed by
 * output path, and cue lines gather sound names. Sheets and audio are written only after the whole
 * manifest has been read, so several hoja lines can fill the same sheet. Brace patterns in names
 * are expanded by Expandir.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Reads the manifest contenido.txt (beside the program) and writes every placeholder asset under
/// the output folder: sprite sheets, textures, the plane models, the sprite fonts and the XACT audio.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every font is built from this one TrueType file, at this fixed path.
    /// </summary>
    private const string FUENTE_TTF = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";
    private const int LADO_FOTOGRAMA = 16;
    private const int FOTOGRAMAS_POR_FILA = 16;
    /// <summary>
    /// Used when a line gives no colour; bytes are in the R, G, B, A order that LeerColor produces.
    /// </summary>
    private static readonly byte[] RELLENO_POR_OMISION = new byte[] { 128, 128, 128, 255 };
    private static readonly byte[] BORDE_POR_OMISION = new byte[] { 255, 255, 255, 255 };

    /// <summary>
    /// The frames of one sheet, in the order the loaders ask for them.
    /// </summary>
    private class cHoja
    {
        private string ruta;
        /// <summary>
        /// Parallel lists: entry i of each one describes frame i, in the order the hoja lines added
        /// them.
        /// </summary>
        private List<string> nombres = new List<string>();
        private List<byte[]> rellenos = new List<byte[]>();
        private List<byte[]> bordes = new List<byte[]>();

        public cHoja(string ruta)
        {
            this.ruta = ruta;
        }

        public string Ruta
        {
            get { return ruta; }
        }

        public List<string> Nombres
        {
            get { return nombres; }
        }

        public List<byte[]> Rellenos
        {
            get { return rellenos; }
        }

        public List<byte[]> Bordes
        {
            get { return bordes; }
        }
    }

    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("uso: Placeholders <carpeta de salida>   (escribe <carpeta>/Content/...)");
            return 1;
        }
        string salida = args[0];
        // Empty until a carpeta line appears, so assets from earlier lines go straight under the
        // output folder.
        string carpeta = "";
        List<cHoja> hojas = new List<cHoja>();
        List<string> cues = new List<string>();
        int ficheros = 0;

        foreach (string lineaCompleta in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "contenido.txt")))
        {
            string linea = lineaCompleta.Trim();
            if (linea.Length == 0 || linea.StartsWith("#"))
            {
                continue;
            }
            // Tokens are split on runs of spaces; a line with too few tokens throws
            // IndexOutOfRangeException.
            string[] p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (p[0])
            {
                case "carpeta":
                    carpeta = p[1];
                    break;

                case "hoja":
                {
                    // The form is name, pattern, fill, border. Lines that name the same sheet add
                    // to one cHoja, and every frame from this line shares its colours.
                    string ruta = Path.Combine(salida, carpeta, p[1] + ".xnb");
                    cHoja hoja = hojas.Find(delegate (cHoja h) { return h.Ruta == ruta; });
                    if (hoja == null)
                    {
                        hoja = new cHoja(ruta);
                        hojas.Add(hoja);
                    }
                    byte[] relleno = LeerColor(p, 3, RELLENO_POR_OMISION);
                    byte[] borde = LeerColor(p, 4, BORDE_POR_OMISION);
                    foreach (string nombre in Expandir(p[2]))
                    {
                        hoja.Nombres.Add(nombre);
                        hoja.Rellenos.Add(relleno);
                        hoja.Bordes.Add(borde);
                    }
                    break;
                }

                case "textura":
                {
                    // The form is pattern, width, height, fill, border: the image is painted once
                    // and written unchanged under every expanded name.
                    int ancho = int.Parse(p[2], CultureInfo.InvariantCulture);
                    int alto = int.Parse(p[3], CultureInfo.InvariantCulture);
                    byte[] rgba = new byte[ancho * alto * 4];
                    Pintar(rgba, ancho, 0, 0, ancho, alto, LeerColor(p, 4, RELLENO_POR_OMISION), LeerColor(p, 5, BORDE_POR_OMISION));
                    foreach (string asset in Expandir(p[1]))
                    {
                        Xnb.EscribirTextura(Path.Combine(salida, carpeta, asset + ".xnb"), ancho, alto, rgba);
                        ficheros++;
                    }
                    break;
                }

                case "malla":
                    // Only the literal word invertido sets the flag; p[3] is passed on unchanged.
                    Xnb.EscribirModelo(Path.Combine(salida, carpeta, p[1] + ".xnb"), p[2] == "invertido", p[3]);
                    ficheros++;
                    break;

                case "fuente":
                    Xnb.EscribirFuente(Path.Combine(salida, carpeta, p[1] + ".xnb"), FUENTE_TTF, int.Parse(p[2], CultureInfo.InvariantCulture));
                    ficheros++;
                    break;

                case "cue":
                    cues.AddRange(Expandir(p[1]));
                    break;

                default:
                    // Stops the run; files already written for textura, malla and fuente lines
                    // stay on disk, but no sheets or audio have been written yet.
                    throw new InvalidDataException("contenido.txt: linea desconocida: " + linea);
            }
        }

        foreach (cHoja hoja in hojas)
        {
            EscribirHoja(hoja);
            ficheros++;
        }
        // Always written to Content/Audio, whatever the last carpeta line said.
        Xact.Escribir(Path.Combine(salida, "Content/Audio"), "Juego", cues);

        Console.WriteLine(ficheros + " .xnb y " + cues.Count + " cues escritos bajo " + Path.Combine(salida, "Content"));
        return 0;
    }

    /// <summary>
    /// Lays the frames out in rows of FOTOGRAMAS_POR_FILA cells of 16x16, each its own plain colour
    /// with an optional 1-px border, and writes the sheet.
    /// </summary>
    private static void EscribirHoja(cHoja hoja)
    {
        int total = hoja.Nombres.Count;
        // For example, 162 frames give 16 columns and (162+15)/16 = 11 rows, a 256x176 image; 5
        // frames give a single row at 80x16.
        int columnas = Math.Min(total, FOTOGRAMAS_POR_FILA);
        int filas = (total + FOTOGRAMAS_POR_FILA - 1) / FOTOGRAMAS_POR_FILA;
        int ancho = columnas * LADO_FOTOGRAMA;
        int alto = filas * LADO_FOTOGRAMA;
        byte[] rgba = new byte[ancho * alto * 4];
        List<int[]> rectangulos = new List<int[]>();
        for (int i = 0; i < total; i++)
        {
            int x = (i % FOTOGRAMAS_POR_FILA) * LADO_FOTOGRAMA;
            int y = (i / FOTOGRAMAS_POR_FILA) * LADO_FOTOGRAMA;
            Pintar(rgba, ancho, x, y, LADO_FOTOGRAMA, LADO_FOTOGRAMA, hoja.Rellenos[i], hoja.Bordes[i]);
            // Each rectangle is x, y, width, height, stored in frame order so it matches Nombres
            // index for index.
            rectangulos.Add(new int[] { x, y, LADO_FOTOGRAMA, LADO_FOTOGRAMA });
        }
        Xnb.EscribirHoja(hoja.Ruta, ancho, alto, rgba, rectangulos, hoja.Nombres);
    }

    /// <summary>
    /// Fills a rectangle of the image with relleno and, when borde is not null, draws its 1-px edge.
    /// </summary>
    private static void Pintar(byte[] rgba, int anchoImagen, int x0, int y0, int ancho, int alto, byte[] relleno, byte[] borde)
    {
        for (int y = 0; y < alto; y++)
        {
            for (int x = 0; x < ancho; x++)
            {
                // A rectangle only 1 px wide or high is all border.
                bool enBorde = x == 0 || y == 0 || x == ancho - 1 || y == alto - 1;
                byte[] color = (enBorde && borde != null) ? borde : relleno;
                // Pixel (x0+x, y0+y) starts at byte ((y0+y)*anchoImagen+x0+x)*4; the caller must
                // keep the rectangle inside the image.
                Array.Copy(color, 0, rgba, ((y0 + y) * anchoImagen + x0 + x) * 4, 4);
            }
        }
    }

    /// <summary>
    /// Reads "#RRGGBBAA" at p[indice]; "-" gives null (no border); a missing token gives porOmision.
    /// </summary>
    private static byte[] LeerColor(string[] p, int indice, byte[] porOmision)
    {
        if (indice >= p.Length)
        {
            return porOmision;
        }
        if (p[indice] == "-")
        {
            return null;
        }
        // Substring(1) drops the leading #, and the highest byte becomes R: #FF000080 gives
        // {255,0,0,128}, while a six-digit #FFFFFF gives {0,255,255,255}.
        uint valor = uint.Parse(p[indice].Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        return new byte[] { (byte)(valor >> 24), (byte)(valor >> 16), (byte)(valor >> 8), (byte)valor };
    }

    /// <summary>
    /// Expands the first {a,b,c} or {m..n} of the word (the outer loop) and then the rest. A range
    /// whose first bound has leading zeros is padded to that width ({0000..0161}).
    /// </summary>
    private static List<string> Expandir(string palabra)
    {
        List<string> resultado = new List<string>();
        int abre = palabra.IndexOf('{');
        if (abre < 0)
        {
            resultado.Add(palabra);
            return resultado;
        }
        // The first } after the { closes the group, so braces do not nest; a { with no closing }
        // makes Substring throw.
        int cierra = palabra.IndexOf('}', abre);
        string antes = palabra.Substring(0, abre);
        string dentro = palabra.Substring(abre + 1, cierra - abre - 1);
        // The rest of the word is expanded first, so the first group varies slowest: a{1,2}{x,y}
        // gives a1x, a1y, a2x, a2y.
        List<string> resto = Expandir(palabra.Substring(cierra + 1));

        List<string> opciones = new List<string>();
        int puntos = dentro.IndexOf("..", StringComparison.Ordinal);
        if (puntos >= 0)
        {
            string primero = dentro.Substring(0, puntos);
            int desde = int.Parse(primero, CultureInfo.InvariantCulture);
            int hasta = int.Parse(dentro.Substring(puntos + 2), CultureInfo.InvariantCulture);
            // {0000..0161} pads to four digits; {0..3} and {7..9} get no padding. A range that
            // ends below its start yields no names.
            string formato = primero.Length > 1 && primero[0] == '0' ? new string('0', primero.Length) : "0";
            for (int i = desde; i <= hasta; i++)
            {
                opciones.Add(i.ToString(formato, CultureInfo.InvariantCulture));
            }
        }
        else
        {
            opciones.AddRange(dentro.Split(','));
        }

        foreach (string opcion in opciones)
        {
            foreach (string final in resto)
            {
                resultado.Add(antes + opcion + final);
            }
        }
        return resultado;
    }
}
