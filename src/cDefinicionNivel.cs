/// <summary>
/// One level of a level list: its mode (story or survivor) and four groups of numbers.
/// </summary>
public class cDefinicionNivel
{
    public enum cTipoDefinicionNivel { def_storyMode = 0, def_survivorPuro = 1 };

    /// <summary>
    /// Game mode, the value of Tipo. It is also the high-score row.
    /// </summary>
    public static class cModoJuego
    {
        public const int storyMode = 0;
        public const int survivor = 1;
    }

    /// <summary>
    /// Level types, the values of cDefNivel.tipoNivel. Const ints rather than an enum, so the
    /// callers' int comparisons compile unchanged.
    /// </summary>
    public static class cTipoNivel
    {
        public const int Normal = 0;
        public const int Survivor = 1;
        public const int Carrera = 2;
        public const int DefenderZona = 3;
        public const int EliminarJefeFinal = 4;
        public const int Meteoritos = 5;

        // The only case that hides the portal marker; no level of this game has type 6
        public const int Rescate = 6;
    }

    public cDefNivel defNivel;
    public cDefElementos defElementos;
    public cDefFantasmas defFantasmas;
    public cDefItems defItems;

    private int tipo;

    public cDefinicionNivel(cTipoDefinicionNivel tipoDefinicion, cDefNivel nivel, cDefElementos elementos, cDefFantasmas fantasmas, cDefItems items)
    {
        tipo = (int)tipoDefinicion;
        defNivel = nivel;
        defElementos = elementos;
        defFantasmas = fantasmas;
        defItems = items;
    }

    /// <summary>
    /// cModoJuego of the level: 0 story, 1 survivor.
    /// </summary>
    public int Tipo
    {
        get { return tipo; }
    }
}

/// <summary>
/// The level's type, scenery, time of day, weather, time limit and boss strength.
/// </summary>
public class cDefNivel
{
    public int tipoNivel;
    public int tipoEscenario;
    public int sinUso; // tercer valor: nadie lo lee
    public int horaDelDia;
    public int tipoClima;
    public int velocidad;
    public int tiempo;
    public int numFantasmasInterioresJefeFinal;

    public cDefNivel(int tipoNivel, int tipoEscenario, int sinUso, int horaDelDia, int tipoClima, int velocidad, int tiempo, int numFantasmasInterioresJefeFinal)
    {
        this.tipoNivel = tipoNivel;
        this.tipoEscenario = tipoEscenario;
        this.sinUso = sinUso;
        this.horaDelDia = horaDelDia;
        this.tipoClima = tipoClima;
        this.velocidad = velocidad;
        this.tiempo = tiempo;
        this.numFantasmasInterioresJefeFinal = numFantasmasInterioresJefeFinal;
    }
}

/// <summary>
/// Which decoration sizes and machines the level has; each value counts as present when above 0.
/// </summary>
public class cDefElementos
{
    public int objetosMuyGrandes;
    public int objetosGrandes;
    public int objetosMedianos;
    public int objetosPequenos;
    public int estacionCarga;
    public int ghostMachine;

    public cDefElementos(int objetosMuyGrandes, int objetosGrandes, int objetosMedianos, int objetosPequenos, int estacionCarga, int ghostMachine)
    {
        this.objetosMuyGrandes = objetosMuyGrandes;
        this.objetosGrandes = objetosGrandes;
        this.objetosMedianos = objetosMedianos;
        this.objetosPequenos = objetosPequenos;
        this.estacionCarga = estacionCarga;
        this.ghostMachine = ghostMachine;
    }
}

/// <summary>
/// How many ghosts of each kind the level starts with.
/// </summary>
public class cDefFantasmas
{
    public int numFantasmasAzules;
    public int numFantasmasGordos;
    public int numFantasmasKamikazes;
    public int numFantasmasRojos;
    public int numFantasmasToxicos;
    public int numFantasmasVerdes;
    public int numFantasmasZombies;

    public cDefFantasmas(int numFantasmasAzules, int numFantasmasGordos, int numFantasmasKamikazes, int numFantasmasRojos, int numFantasmasToxicos, int numFantasmasVerdes, int numFantasmasZombies)
    {
        this.numFantasmasAzules = numFantasmasAzules;
        this.numFantasmasGordos = numFantasmasGordos;
        this.numFantasmasKamikazes = numFantasmasKamikazes;
        this.numFantasmasRojos = numFantasmasRojos;
        this.numFantasmasToxicos = numFantasmasToxicos;
        this.numFantasmasVerdes = numFantasmasVerdes;
        this.numFantasmasZombies = numFantasmasZombies;
    }
}

/// <summary>
/// How many items of each kind the level places.
/// </summary>
public class cDefItems
{
    public int campoFuerza;
    public int llamaPoder;
    public int manzanaVidaParcial;
    public int manzanaVidaTotal;
    public int mataFantasmas;
    public int reloj;
    public int vidaExtra;

    public cDefItems(int campoFuerza, int llamaPoder, int manzanaVidaParcial, int manzanaVidaTotal, int mataFantasmas, int reloj, int vidaExtra)
    {
        this.campoFuerza = campoFuerza;
        this.llamaPoder = llamaPoder;
        this.manzanaVidaParcial = manzanaVidaParcial;
        this.manzanaVidaTotal = manzanaVidaTotal;
        this.mataFantasmas = mataFantasmas;
        this.reloj = reloj;
        this.vidaExtra = vidaExtra;
    }
}
