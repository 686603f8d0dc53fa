/*
 * Exercises the game's rules through cJuegoDePrueba, a harness created for each test, advanced
 * frame by frame with Paso, PasoHasta, HastaMenu and HastaJuego, and disposed when its using block
 * ends. Each test first steps a few frames or reaches the menu before touching dBase. It then
 * drives one subsystem and checks what that subsystem produces. Private members are reached by
 * name through Privado, Invocar and the harness's Logica accessor, so renaming them breaks these
 * tests at run time rather than at compile time.
 */
extern alias juego;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using PadDePrueba = juego::Microsoft.Xna.Framework.Input.GamePad;

public class ReglasTests
{
    /// <summary>
    /// Looks only at fields declared on the runtime type itself, because private fields of base
    /// classes are not returned this way; an unknown name gives null from GetField, and GetValue
    /// then throws NullReferenceException.
    /// </summary>
    static object Privado(object objeto, string campo)
    {
        return objeto.GetType().GetField(campo, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objeto);
    }

    /// <summary>
    /// Only parameterless methods can be called this way; an exception thrown inside arrives
    /// wrapped in TargetInvocationException.
    /// </summary>
    static void Invocar(cJuegoDePrueba juego, string metodo)
    {
        typeof(cLogicaPNG).GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(juego.logica, null);
    }

    /// <summary>
    /// Adds its etiqueta to the shared list on each draw, and logs RQG2DOrderingThreadFinished on
    /// each read of RQG, so a test sees both the draw order and whether sorting happened before the
    /// ordering finished.
    /// </summary>
    class cSpriteEspia : cBasic2DObject
    {
        public string etiqueta;
        public List<string> dibujados;
        /// <summary>
        /// C# runs field initializers before the base constructor, so any RQG reads made during
        /// construction are logged here as well.
        /// </summary>
        public List<bool> banderas = new List<bool>();

        public cSpriteEspia(cBase b, string etiqueta, int rqg, List<string> dibujados)
            : base(b, "blanco", Vector2.Zero, Vector2.One, rqg, true)
        {
            this.etiqueta = etiqueta;
            this.dibujados = dibujados;
        }

        public override int RQG
        {
            get { if (banderas != null) banderas.Add(dBase.RQG2DOrderingThreadFinished); return base.RQG; }
            set { base.RQG = value; }
        }

        public override void Draw(cDrawMode mode, Microsoft.Xna.Framework.Graphics.Effect effect)
        {
            dibujados.Add(etiqueta);
        }
    }

    // Guards every countdown: seconds go down by FSpeed and stop at exactly 0 (cPlayer compares the force-field and flame timers == 0 when running).
    [Fact]
    public void ElTemporizadorBajaPorFSpeedYSeQuedaEnCeroExacto()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            // The two frames give FSpeed a per-frame step; the expected 0.004 is 0.02 minus one
            // step of about 0.016.
            juego.Paso(2);
            cTimer temporizador = new cTimer(juego.dBase);
            Assert.True(temporizador.GetZero());
            temporizador.ActualTime = 0.02f;
            temporizador.Update();
            Assert.Equal(0.004f, temporizador.ActualTime, 4);
            Assert.False(temporizador.GetZero());
            // The next step would reach about -0.012, but the timer stops at exactly 0 and stays
            // there.
            temporizador.Update();
            Assert.Equal(0f, temporizador.ActualTime);
            Assert.True(temporizador.GetZero());
            temporizador.Update();
            Assert.Equal(0f, temporizador.ActualTime);
        }
    }

    // Guards the bounce, camera glides, meteors and heartbeat: paths that stop at the end or loop.
    [Fact]
    public void LaCurvaSeDetieneAlFinalOSeRepiteEInterpolaZ()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.Paso(2);
            cSpline curva = new cSpline(juego.dBase);
            Assert.Equal(Vector3.Zero, curva.GetActualPoint());
            curva.AddPoint(new Vector3(0, 0, 1));
            curva.AddPoint(new Vector3(100, 0, 3));
            curva.AddPoint(new Vector3(100, 50, 1), true);
            // Scaled by FSpeed so one call covers half of the first segment, from (0,0,1) to
            // (50,0,2), with Z interpolated halfway between 1 and 3.
            float medioTramo = 500f / juego.dBase.FSpeed;
            curva.UpdateUntilEnd(medioTramo);
            Assert.Equal(new Vector3(50, 0, 2), curva.GetActualPoint());
            Assert.False(curva.EndState);
            // Five more half-steps overshoot the last point; UpdateUntilEnd stops there and raises
            // EndState.
            for (int i = 0; i < 5; i++)
            {
                curva.UpdateUntilEnd(medioTramo);
            }
            Assert.Equal(new Vector3(100, 50, 1), curva.GetActualPoint());
            Assert.True(curva.EndState);
            curva.Restart();
            Assert.False(curva.EndState);
            Assert.Equal(new Vector3(0, 0, 1), curva.GetActualPoint());
            // Update keeps going past the end: the same five half-steps wrap around to the first
            // segment's midpoint, and EndState stays false.
            for (int i = 0; i < 5; i++)
            {
                curva.Update(medioTramo);
            }
            Assert.Equal(new Vector3(50, 0, 2), curva.GetActualPoint());
            Assert.False(curva.EndState);
        }
    }

    // Guards the menus: after an accepted press the menu read is empty for a moment; play reads stay live.
    [Fact]
    public void ElBloqueoTrasUnaPulsacionSoloVaciaLaLecturaDeMenu()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.Paso(2);
            cInput entrada = juego.dBase.Input;
            // PadDePrueba is the GamePad type of the assembly bound to the extern alias juego,
            // which shares its full name with the framework's type; here it reports only A held.
            PadDePrueba.EstadoDePrueba = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.A);
            juego.Paso();
            Assert.Equal(ButtonState.Pressed, entrada.GetGamepadState(false).Buttons.A);
            // After PushTime, the false (menu) read shows A released while the true (play) read
            // stays live.
            entrada.PushTime();
            Assert.Equal(ButtonState.Released, entrada.GetGamepadState(false).Buttons.A);
            Assert.Equal(ButtonState.Pressed, entrada.GetGamepadState(true).Buttons.A);
            juego.Paso(10);
            Assert.Equal(ButtonState.Released, entrada.GetGamepadState(false).Buttons.A);
            Assert.Equal(ButtonState.Pressed, entrada.GetGamepadState(true).Buttons.A);
            // The lock still holds after 10 frames and has ended after 30 in all, so it lasts
            // between 11 and 30 frames.
            juego.Paso(20);
            Assert.Equal(ButtonState.Pressed, entrada.GetGamepadState(false).Buttons.A);
        }
    }

    // Guards 2D layering: sprites drawn by ascending RQG, equal RQG in creation order, hidden or inactive ones skipped.
    [Fact]
    public void LosSprites2DSeDibujanPorRQGEstableYSoloVisiblesYActivos()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.Paso(2);
            List<string> dibujados = new List<string>();
            cSpriteEspia a = new cSpriteEspia(juego.dBase, "a", 500, dibujados);
            cSpriteEspia b = new cSpriteEspia(juego.dBase, "b", 100, dibujados);
            cSpriteEspia c = new cSpriteEspia(juego.dBase, "c", 500, dibujados);
            // RQG 300 falls between b and a, so any draw of these two would break the expected
            // sequence.
            new cSpriteEspia(juego.dBase, "oculto", 300, dibujados).Visible = false;
            new cSpriteEspia(juego.dBase, "inactivo", 300, dibujados).Active = false;
            // Clears the reads made during construction, so only the reads from the next frame are
            // checked.
            a.banderas.Clear();
            juego.Paso();
            // b (100) comes first, then a and c (both 500) in creation order; RQG was read while
            // the flag was still false, and the flag is true after the frame.
            Assert.Equal(new[] { "b", "a", "c" }, dibujados);
            Assert.NotEmpty(a.banderas);
            Assert.All(a.banderas, bandera => Assert.False(bandera));
            Assert.True(juego.dBase.RQG2DOrderingThreadFinished);

            // The new RQG takes effect on the next frame.
            b.RQG = 900;
            dibujados.Clear();
            juego.Paso();
            Assert.Equal(new[] { "a", "c", "b" }, dibujados);
        }
    }

    // Guards object placement: a node's world position composes its parent's scale, rotation and translation.
    [Fact]
    public void ElNodoHijoComponeLaTransformacionDelPadre()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.Paso(2);
            // The child's local (10,5,3) is scaled to (20,10,3) and then moved by (100,50,0),
            // giving (120,60,3).
            SceneNode padre = juego.dBase.SceneManager3D.RootNode.CreateChildSceneNode();
            padre.Position = new Vector3(100, 50, 0);
            padre.Scale = new Vector3(2, 2, 1);
            SceneNode hijo = padre.CreateChildSceneNode();
            hijo.Position = new Vector3(10, 5, 3);
            Assert.Equal(new Vector3(120, 60, 3), hijo.WorldPosition);

            // A quarter turn about Z maps the scaled (20,10) to (-10,20), giving (90,70,3); the
            // float rotation needs a tolerance.
            padre.Rotation = new Vector3(0, 0, MathHelper.PiOver2);
            Vector3 esperado = new Vector3(90, 70, 3);
            Assert.True(Vector3.Distance(esperado, hijo.WorldPosition) < 0.001f, hijo.WorldPosition.ToString());
            // After a frame, LocalWorld must carry the same translation as WorldPosition.
            juego.Paso();
            Assert.True(Vector3.Distance(esperado, hijo.LocalWorld.Translation) < 0.001f, hijo.LocalWorld.Translation.ToString());
        }
    }

    // Guards the HUD numbers: right-aligned digit sprites, blank leading slots, clamped, restyled, faded together.
    [Fact]
    public void LaCifraMuestraDigitosAlineadosALaDerecha()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            Assert.True(juego.PasoHasta(() => juego.EstadoLogos == "pidiendoStart"));
            // Four slots; digits is read by reflection, and the same array shows each change
            // SetValue makes.
            cCypher2D cifra = new cCypher2D(juego.dBase, new Vector2(800, -560), new Vector2(18, 18), 4, 31);
            cBasic2DObject[] digitos = (cBasic2DObject[])Privado(cifra, "digits");
            Func<string> nombres = () => string.Join(" ", Array.ConvertAll(digitos, d => d.TextureName));

            // Names are digit_matura_ plus the style, with invisible_ for unused leading slots;
            // Texture is the TextureDictionary entry under that name.
            cifra.SetValue(7);
            Assert.Equal("invisible_matura_60_blanco invisible_matura_60_blanco invisible_matura_60_blanco 7_matura_60_blanco", nombres());
            Assert.Same(juego.dBase.TextureDictionary["7_matura_60_blanco"], digitos[3].Texture);
            // Zero still shows a 0 in the last slot rather than a blank.
            cifra.SetValue(0);
            Assert.Equal("0_matura_60_blanco", digitos[3].TextureName);
            Assert.Equal("invisible_matura_60_blanco", digitos[2].TextureName);
            cifra.SetValue(120);
            Assert.Equal("invisible_matura_60_blanco 1_matura_60_blanco 2_matura_60_blanco 0_matura_60_blanco", nombres());
            // Four slots clamp 123456 to 9999; a negative value shows 0.
            cifra.SetValue(123456);
            Assert.Equal("9_matura_60_blanco 9_matura_60_blanco 9_matura_60_blanco 9_matura_60_blanco", nombres());
            cifra.SetValue(-5);
            Assert.Equal("0_matura_60_blanco", digitos[3].TextureName);
            cifra.SetValue(42);
            // Every slot changes style, blanks included, and its Texture is reloaded.
            cifra.SetFontStyle("60_rojo");
            Assert.Equal("invisible_matura_60_rojo invisible_matura_60_rojo 4_matura_60_rojo 2_matura_60_rojo", nombres());
            Assert.Same(juego.dBase.TextureDictionary["4_matura_60_rojo"], digitos[2].Texture);
            cifra.Fading = 0;
            Assert.All(digitos, d => Assert.Equal(0f, d.Fading));
        }
    }

    // Guards the animations: frame ranges load inclusive of both ends and nothing past them.
    [Fact]
    public void LosRangosDeFotogramasIncluyenAmbosExtremos()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            // The range 0000 to 0161 makes 162 textures: both ends exist, 0162 does not, and
            // different frames are different objects.
            juego.HastaMenu();
            Dictionary<string, Microsoft.Xna.Framework.Graphics.Texture2D> diccionario = juego.dBase.TextureDictionary;
            Assert.True(diccionario.ContainsKey("ash_haciaAbajo_0000"));
            Assert.True(diccionario.ContainsKey("ash_haciaAbajo_0161"));
            Assert.False(diccionario.ContainsKey("ash_haciaAbajo_0162"));
            Assert.True(diccionario.ContainsKey("FantasmaAzul_HaciaAbajo_0031"));
            Assert.False(diccionario.ContainsKey("FantasmaAzul_HaciaAbajo_0032"));
            Assert.NotSame(diccionario["ash_haciaAbajo_0000"], diccionario["ash_haciaAbajo_0161"]);
        }
    }

    // Guards the level lists: the demo levels, the full game appended once after buying, and data that fits the pools.
    [Fact]
    public void AlComprarSeAnadenLosNivelesUnaVezYCabenEnLasReservas()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.HastaMenu();
            // Live lists, so later changes show without reading them again.
            List<cDefinicionNivel> historia = juego.Logica<List<cDefinicionNivel>>("listaDefinicionNivelesStoryMode");
            List<cDefinicionNivel> survivor = juego.Logica<List<cDefinicionNivel>>("listaDefinicionNivelesSurvivor");
            Assert.Equal(10, historia.Count);
            Assert.Single(survivor);
            cDefinicionNivel primero = historia[0];

            // Leaving trial mode appends 40 story and 5 survivor levels within a few frames; the
            // first level is the same instance, so the lists grow in place rather than being
            // rebuilt.
            Guide.IsTrialMode = false;
            juego.Paso(3);
            Assert.Equal(50, historia.Count);
            Assert.Equal(6, survivor.Count);
            Assert.Same(primero, historia[0]);

            int fantasmas = juego.Logica<System.Collections.IList>("fantasmaList").Count;
            int items = juego.Logica<System.Collections.IList>("itemList").Count;
            Assert.All(historia, nivel => Assert.Equal(cDefinicionNivel.cModoJuego.storyMode, nivel.Tipo));
            Assert.All(survivor, nivel => Assert.Equal(cDefinicionNivel.cModoJuego.survivor, nivel.Tipo));
            List<cDefinicionNivel> todos = new List<cDefinicionNivel>(historia);
            todos.AddRange(survivor);
            // Every level asks for 1 to fantasmaList.Count ghosts, and for no more items than
            // itemList holds.
            foreach (cDefinicionNivel nivel in todos)
            {
                cDefFantasmas f = nivel.defFantasmas;
                cDefItems i = nivel.defItems;
                Assert.InRange(f.numFantasmasAzules + f.numFantasmasGordos + f.numFantasmasKamikazes + f.numFantasmasRojos
                    + f.numFantasmasToxicos + f.numFantasmasVerdes + f.numFantasmasZombies, 1, fantasmas);
                Assert.InRange(i.campoFuerza + i.llamaPoder + i.manzanaVidaParcial + i.manzanaVidaTotal + i.mataFantasmas
                    + i.reloj + i.vidaExtra, 0, items);
            }

            // Captures the warnings the security check prints; finally restores the console even
            // if a reflected call throws.
            TextWriter salida = Console.Out;
            StringWriter registro = new StringWriter();
            Console.SetOut(registro);
            try
            {
                // A second CargarSectoresFinales must not append again, and a check on valid data
                // must print nothing.
                Invocar(juego, "CargarSectoresFinales");
                Invocar(juego, "RealizarComprobacionDeSeguridad");
                // An extra level whose ghost arguments 40 and 6 add up to 46 makes the second
                // check print one line naming 50 and 46; the level is then removed.
                historia.Add(new cDefinicionNivel(cDefinicionNivel.cTipoDefinicionNivel.def_storyMode, new cDefNivel(0, 0, 0, 0, 0, 1, 100, 0),
                    new cDefElementos(0, 0, 0, 0, 0, 0), new cDefFantasmas(40, 6, 0, 0, 0, 0, 0), new cDefItems(0, 0, 0, 0, 0, 0, 0)));
                Invocar(juego, "RealizarComprobacionDeSeguridad");
                historia.RemoveAt(50);
            }
            finally
            {
                Console.SetOut(salida);
            }
            Assert.Equal(50, historia.Count);
            Assert.Equal(6, survivor.Count);
            // RemoveEmptyEntries drops the piece after the final newline, so one warning gives
            // exactly one entry.
            string[] avisos = registro.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Single(avisos);
            Assert.Contains("-> 50, tiene -> 46", avisos[0]);
        }
    }

    // Guards the difficulty choice: at "impossible" (1) play starts with 3 lives, a toxic cloud costs 5/1, the record goes to column 0.
    [Fact]
    public void LaDificultadFijaVidasDanoYColumnaDeRecords()
    {
        using (cJuegoDePrueba juego = cJuegoDePrueba.Crear())
        {
            juego.HastaMenu();
            // One press left from the menu's starting difficulty selects d_imposible.
            juego.Pulsar(Buttons.DPadLeft);
            Assert.Equal("d_imposible", juego.Logica<object>("nivelDificultadActual").ToString());
            juego.HastaJuego(true);
            cPlayer jugador = juego.Logica<cPlayer>("jugador");
            Assert.Equal(3, jugador.NumeroVidasPlayers);

            // The timer is cleared and life set to 100, so the cloud's damage shows up as an exact
            // drop to 95 on the next frame.
            jugador.TemporizadorEntreCambios.ActualTime = 0;
            jugador.PorcentajeVida = 100;
            juego.Logica<cManejadorNubesToxicas>("manejadorNubesToxicas").NuevaNubeToxica(jugador.Position2D);
            juego.Paso();
            Assert.Equal(95f, jugador.PorcentajeVida);

            // Scores of 1234 and then 1000 at this difficulty: 1234 lands in [1,0], row 0 stays
            // untouched, and [1,4] stays 0.
            jugador.PuntosObtenidosEnJuego = 1234;
            Invocar(juego, "GestionarHighscores");
            jugador.PuntosObtenidosEnJuego = 1000;
            Invocar(juego, "GestionarHighscores");
            Assert.Equal(1234, juego.dBase.listaHighscores[1, 0]);
            Assert.Equal(0, juego.dBase.listaHighscores[0, 0]);
            Assert.Equal(0, juego.dBase.listaHighscores[1, 4]);
        }
    }
}
