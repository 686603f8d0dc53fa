/*
 * Holds the game's shared services and drives each frame. The constructor wires up the game, the
 * content managers and the graphics device manager. Initialize then builds the sprite batch, both
 * scene managers, the sound manager and two text objects once the device exists, and LoadContent
 * initializes the scene managers. Each Update clears the two texts and records the frame time;
 * unless locked, it also updates input, the optional aspect-ratio toggle, both scene managers and
 * sound, and it always updates the avatars. Draw clears the screen and, unless locked or waiting
 * on worker flags, prepares and draws the 3D scene before the 2D one.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace SOLDEVIO
{
    public class cBase
    {
        #region Enumeraciones
        /// <summary>
        /// Camera (viewport) indexes for ViewIndex.
        /// </summary>
        public enum tView { normalView1 = 0 }

        /// <summary>
        /// Content manager indexes: the main one, the terrain's per-level one, the intros' and the
        /// level explanations'.
        /// </summary>
        public enum cContentManagersIndex { Juego = 0, Terreno = 1, Intros = 2, ExplicacionesNivel = 3 }
        #endregion

        #region Creador
        /// <summary>
        /// Game passed to the constructor; used here for the window title and for Exit on Escape.
        /// </summary>
        Game dGame;

        private SceneManager3D dManager3D;
        private SceneManager2D dManager2D;

        private SoundManager dSoundManager;

        /// <summary>
        /// Created in the constructor from the game, so it exists before Initialize sets the
        /// back-buffer size and builds the sprite batch from its device.
        /// </summary>
        GraphicsDeviceManager dGraphicsDeviceManager;
        SpriteBatch dSpriteBatch;
        /// <summary>
        /// Index into ContentManagerList used by the ContentManager property; it starts at 0, so
        /// loads go to the first manager (cContentManagersIndex.Juego) until it is changed, and an
        /// index outside the list makes ContentManager throw.
        /// </summary>
        int activeContentManager; //cada número que se le asigne puede tener su propio contentManager
        // asociado así cargando cosas como paginas otro ContentManager no le rebota el objeto cargado
        // con el primer ContentManager.
        // Tendremos que tener cuidado con cargar objetos DESPUES de Unload Content
        // ya si furula la gestion de memoria.

        float framespeed;

        /// <summary>
        /// While true, Update skips input, the aspect-ratio toggle, Escape, both scene managers and
        /// sound but still updates the avatars, and Draw only clears the screen to black.
        /// </summary>
        bool locked; // Si la variable locked está activada todo lo interno se ignora, es mejor que el programa se
        // salga del archivo cSceneManager3D y consulte cLocked, así el programa puede seguir moviéndose a no ser que este
        // otro activado, además puede hacer cosas como el menú y toda su configuración.

        private cTexto2D debug_Text;

        private cTexto2D highscore_Text;

        cInput input;

        cUtils utils;

        cRandomizer randomizer;

        cBasics basics;

        private bool manualAspectRatioActive;
        private float manualAspectRatioValue;
        private bool teclaF6PulsadaAntes; // F6 en el update anterior, para cambiar una vez por pulsacion

        string texturePrefix;
        string meshPrefix;
        string effectPrefix;

        public bool MandarOrdenDeActivacionDeStorage;

        #endregion

        #region Constructor
        /// <summary>
        /// The list reference is stored as given, and ContentManager indexes it at
        /// activeContentManager, which starts at 0, so an empty list makes the first ContentManager
        /// call throw.
        /// </summary>
        public cBase(Game game, List<ContentManager> ContentManagerList)
        {
            dGame = game;

            // The 2 by 5 array already exists here because field initializers run before the
            // constructor body; this loop sets every cell to zero.
            for (int a = 0; a < 2; a++)
            {
                for (int b = 0; b < 5; b++)
                {
                    listaHighscores[a, b] = 0;
                }
            }

            this.ContentManagerList = ContentManagerList;

            // Every content manager gets the same root folder, so an asset name resolves to the
            // same file whichever manager is active.
            for (int i = 0; i < ContentManagerList.Count; i++)
            {
                ContentManagerList[i].RootDirectory = "Content/Recursos/";
            }

            dGame.Window.Title = "SOLDEVIO!";
            // Must come before the GraphicsProfile line, which reaches this object through the
            // GraphicsDeviceManager property.
            dGraphicsDeviceManager = new GraphicsDeviceManager(game);

            // Devices without the HiDef profile are rejected at startup.
            GraphicsDeviceManager.GraphicsProfile = GraphicsProfile.HiDef;

            manualAspectRatioActive = false;
            // 1.33f is not exactly equal to 16f / 9f or 4f / 3f, so the first F6 press in Update
            // sets 16/9 and the second sets 4/3.
            manualAspectRatioValue = 1.33f;

            texturePrefix = "texturas/";
            meshPrefix = "mallas/";
            effectPrefix = "efectos/";

            locked = false;

            input = new cInput(this);

            utils = new cUtils(this);

            randomizer = new cRandomizer();

            basics = new cBasics(this);
        }
        #endregion

        #region Gestion threads
        /// <summary>
        /// While this is true (the default), AllThreadsFinished returns true whatever the five
        /// flags below say, so Draw never waits on them.
        /// </summary>
        public bool noSeNecesitaSincronizarThreadsParaDibujar = true;

        /// <summary>
        /// SceneManager3D clears RQG3DOrderingThreadFinished at the start of its RQG sort step and
        /// sets it again at the end.
        /// </summary>
        public bool RQG2DOrderingThreadFinished = true;
        public bool RQG3DOrderingThreadFinished = true;
        public bool TerrainThreadFinished = true;
        public bool FantasmasThreadFinished = true;
        public bool PlayersThreadFinished = true;


        /// <summary>
        /// Example: with noSeNecesitaSincronizarThreadsParaDibujar false and TerrainThreadFinished
        /// false, the result is false, and Draw skips preparing and drawing both scenes for that
        /// frame.
        /// </summary>
        public bool AllThreadsFinished
        {
            get
            {
                return (
                    noSeNecesitaSincronizarThreadsParaDibujar ||
                    (RQG2DOrderingThreadFinished &&
                     RQG3DOrderingThreadFinished &&
                     TerrainThreadFinished &&
                     FantasmasThreadFinished &&
                     PlayersThreadFinished)
                    );
            }
        }
        #endregion

        #region Preparacion de renderizado
        /// <summary>
        /// Must run after the graphics device exists, because SpriteBatch is built from it.
        /// Anything whose constructor reaches dBase.SceneManager2D or SceneManager3D, as
        /// cMovable2D's does, must be created after this call, since the managers are created here.
        /// </summary>
        public void Initialize()
        {

            dSpriteBatch = new SpriteBatch(dGraphicsDeviceManager.GraphicsDevice);
            dManager3D = new SceneManager3D(this);
            dManager2D = new SceneManager2D(this);
            dSoundManager = new SoundManager();

            dGraphicsDeviceManager.GraphicsDevice.DepthStencilState = DepthStencilState.None; // los 2d se dibujan primero y no deben quedar recortados en z

            dGraphicsDeviceManager.SynchronizeWithVerticalRetrace = true; // Vsync

            dGraphicsDeviceManager.PreferMultiSampling = true;

            // 1280 by 720 gives a 16:9 back buffer; ApplyChanges below makes the size,
            // full-screen, vsync and multisampling settings take effect together.
            int resolucionX = 1280;
            int resolucionY = 720;

            dGraphicsDeviceManager.IsFullScreen = false; // en el PC, una ventana de 1280x720
            dGraphicsDeviceManager.PreferredBackBufferWidth = resolucionX;
            dGraphicsDeviceManager.PreferredBackBufferHeight = resolucionY;
            dGraphicsDeviceManager.ApplyChanges();

            // Clears to black once right after the mode change, before the first Draw.
            dManager3D.CleanBufferAndPrepare();

            // Both texts start white and inactive here; LoadContent activates them.
            debug_Text = new cTexto2D(this, cGenericMovable.MAX_RQG);
            debug_Text.DiffuseColor = new Vector3(1f, 1f, 1f);

            highscore_Text = new cTexto2D(this, cGenericMovable.MAX_RQG);
            highscore_Text.DiffuseColor = new Vector3(1f, 1f, 1f);
        }
        #endregion

        #region Efectos escena
        /// <summary>
        /// Changing this changes which manager ContentManager returns, and so where later loads go;
        /// assets already loaded stay with the manager that loaded them.
        /// </summary>
        public int ActiveContentManager
        {
            get { return activeContentManager; }
            set { activeContentManager = value; }
        }

        public bool ManualAspectRatioActive
        {
            get { return manualAspectRatioActive; }
            set { manualAspectRatioActive = value; }
        }

        public float ManualAspectRatioValue
        {
            get { return manualAspectRatioValue; }
            set { manualAspectRatioValue = value; }
        }

        #endregion

        #region Framespeed
        /// <summary>
        /// Whole milliseconds of the last frame, set only in Update, so this is zero before the
        /// first Update.
        /// </summary>
        public float FSpeed
        {
            get { return framespeed; }
        }
        #endregion

        #region Textura dictionary
        /// <summary>
        /// Static, so every cBase instance shares one dictionary and the instance property returns
        /// that same object.
        /// </summary>
        static Dictionary<string, Texture2D> textureDictionary = new Dictionary<string, Texture2D>();
        public Dictionary<string, Texture2D> TextureDictionary { get { return textureDictionary; } }
        #endregion

        #region Texto Loader
        string loadingText = "";

        public string LoadingText
        {
            get { return loadingText; }
            set { loadingText = value; }
        }


        string loadingTextureName = "";
        public string LoadingTextureName
        {
            get { return loadingTextureName; }
            set { loadingTextureName = value; }
        }

        #endregion

        #region genericMovableList    
        private List<cGenericMovable> genericMovableList = new List<cGenericMovable>();

        public void AddGenericMovable(cGenericMovable genericMovable)
        {
            genericMovableList.Add(genericMovable);
        }

        public int NumActualGenericMovables
        {
            get { return genericMovableList.Count; }
        }

        /// <summary>
        /// Indexes the list directly, so an index outside 0 to NumActualGenericMovables - 1 throws.
        /// </summary>
        public cGenericMovable GetGenericMovable(int index) //devuelve ese genericMovable
        {
            return genericMovableList[index];
        }
        #endregion

        public bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        public SoundManager SoundManager
        {
            get { return dSoundManager; }
        }

        #region Texto FPS
        public cTexto2D Debug_Text
        {
            get
            {
                return debug_Text;
            }
        }

        public cTexto2D Highscore_Text
        {
            get
            {
                return highscore_Text;
            }
        }


        #endregion

        public Game Game
        {
            get
            {
                return dGame;
            }
        }

        public cBasics Basics
        {
            get
            {
                return basics;
            }
        }

        public cRandomizer Randomizer
        {
            get
            {
                return randomizer;
            }
        }



        public cUtils Utils
        {
            get
            {
                return utils;
            }
        }

        public string TexturePrefix
        {
            get
            {
                return texturePrefix;
            }
        }

        public string MeshPrefix
        {
            get
            {
                return meshPrefix;
            }
        }

        public string EffectPrefix
        {
            get
            {
                return effectPrefix;
            }
        }


        #region get/set
        public SceneManager3D SceneManager3D
        {
            get
            {
                return dManager3D;
            }
        }

        public SceneManager2D SceneManager2D
        {
            get
            {
                return dManager2D;
            }
        }

        public GraphicsDeviceManager GraphicsDeviceManager
        {
            get
            {
                return dGraphicsDeviceManager;
            }
        }

        public GraphicsDevice GraphicsDevice
        {
            get
            {
                return dGraphicsDeviceManager.GraphicsDevice;
            }
        }

        public SpriteBatch SpriteBatch
        {
            get
            {
                return dSpriteBatch;
            }
        }

        /// <summary>
        /// For example, after ActiveContentManager is set to 1 this returns
        /// cContentManagersIndex.Terreno's manager; ParticleSystem loads its texture through this
        /// property.
        /// </summary>
        public ContentManager ContentManager
        {
            get
            {
                return ContentManagerList[activeContentManager];
            }
        }

        private List<ContentManager> ContentManagerList = new List<ContentManager>();

        public cInput Input
        {
            get { return input; }
        }

        #endregion

        #region Cargado del content


        /// <summary>
        /// Must follow Initialize, which creates the scene managers and the two text objects used
        /// here.
        /// </summary>
        public void LoadContent()
        {
            dManager3D.Initialize();
            dManager2D.Initialize();

            Debug_Text.Active = true;
            Highscore_Text.Active = true;
        }
        #endregion

        #region Updates
        public GameTime gameTime;

        public void Update(GameTime gameTime)
        {
            // Both texts are emptied at the start of every frame, so whatever they show was set
            // during this frame.
            Debug_Text.Texto = "";
            Highscore_Text.Texto = "";

            // Whole milliseconds of the frame: a 16.7 ms frame gives 16, and a 1.2 s frame gives 1200.
            framespeed = (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            if (!locked)
            {
                input.Update(); // en last entra como Current
                // Asi last, Current, NewInputs tienen la siguiente información
                // last: El estado previo al actual.
                // Current: El estado actual.
                // NewInputs: Botones pulsados que hayan cambiado respecto al anterior.
                // ReleasedInputs: Botones que se hayan soltado que hayan cambiado respecto al anterior.


                if (ManualAspectRatioActive)
                {
                    KeyboardState kb;
                    kb = Microsoft.Xna.Framework.Input.Keyboard.GetState();

                    if (kb.IsKeyDown(Keys.F6) && !teclaF6PulsadaAntes)
                    {
                        // This exact float comparison holds because both values are only ever
                        // assigned from these same expressions. The ratio cycles 16/9 (about
                        // 1.778), 4/3, 16/9, and so on, switching once for each press of F6.
                        if (ManualAspectRatioValue == (16f / 9f))
                        {
                            ManualAspectRatioValue = 4f / 3f;
                        }
                        else
                        {
                            ManualAspectRatioValue = 16f / 9f;
                        }
                    }
                    // Recorded on every frame the toggle is on, so holding F6 changes the ratio
                    // only on the frame the key goes down; while ManualAspectRatioActive is false,
                    // this flag keeps its last value.
                    teclaF6PulsadaAntes = kb.IsKeyDown(Keys.F6);
                }

                // Escape is read straight from the keyboard rather than through cInput, and only
                // while unlocked.
                if (Keyboard.GetState().IsKeyDown(Keys.Escape))
                {
                    dGame.Exit();
                }

                dManager3D.Update();

                dManager2D.Update();

                this.SoundManager.Update(gameTime);
            }

            // Avatar updates sit outside the locked check. The null checks let Update run before
            // LoadAvatars has created the handlers.
            if (avatarActivo)
            {
                if (manejadorAvatarJuego != null)
                {
                    manejadorAvatarJuego.Update(gameTime);
                }

                if (manejadorAvatarMenu != null)
                {
                    manejadorAvatarMenu.Update(gameTime);
                }
            }
        }

        public cAvatar manejadorAvatarJuego;
        public cAvatar manejadorAvatarMenu;

        /// <summary>
        /// The game avatar keeps its defaults; the menu avatar is set to the a_parado animation and
        /// marked as being in the menu.
        /// </summary>
        public void LoadAvatars()
        {
            manejadorAvatarJuego = new cAvatar(this);
            manejadorAvatarMenu = new cAvatar(this);
            manejadorAvatarMenu.tipoAnimacionAvatar = cAvatar.cTipoAnimacionAvatar.a_parado;
            manejadorAvatarMenu.enMenu = true;
        }

        public bool avatarActivo = true;
        #endregion




        #region Highscore
        public int[,] listaHighscores = new int[2, 5];
        /// <summary>
        /// The save_ fields start at -1, and nothing in this class changes them.
        /// </summary>
        public int save_ultimoPuntoDeJuego = -1;
        public int save_ultimoModoDeJuego = -1;
        public int save_ultimoNivelDeDificultad = -1;

        public int save_ultimoPuntosAcumulados = -1;
        public int save_ultimoNumeroVidasJugador = -1;
        #endregion

        #region Dibujo
        /// <summary>
        /// The clear runs every frame, even when locked or waiting, so a skipped frame shows black.
        /// Otherwise both managers are prepared before either one draws, and 3D is drawn before 2D.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            dManager3D.CleanBufferAndPrepare();

            if (!locked && AllThreadsFinished)
            {

                // For the 3D manager, this computes node transforms from the identity matrix,
                // checks its RQG ordering timer and sorts its movables when the sort is due.
                dManager3D.PrepareForDraw();
                dManager2D.PrepareForDraw();

                dManager3D.Draw();

                dManager2D.Draw();
            }
        }
        #endregion
    }
}
