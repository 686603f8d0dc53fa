using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SOLDEVIO
{
    /// <summary>
    /// Owns the 3D movables, cameras and lights. Draw renders every movable through each active
    /// camera.
    /// </summary>
    public class SceneManager3D
    {
        #region Creador

        private cBase dBase;

        private SceneNode dMainNode;

        private bool force2DDrawingMode; // por defecto es false, e ignora por completo la propiedad Mode de los 
        // objetos, si es true entonces siempre los dibuja en modo 2d.
        // cada juego o minijuego es recomendable que cree su propia copia de la clase cSceneManager3D y que la
        // conecte con su clase cBase

        public SceneManager3D(cBase baseVariable)
        {
            dBase = baseVariable;

            dMainNode = new SceneNode(dBase);

            force2DDrawingMode = false;

            RQGOrderTimer = new cTimer(dBase);
            // The ordering timer is rearmed with this value each time it reaches zero, so the sort
            // is requested at most once per period.
            _RQGOrderTime = 0.25f;

            orderRQG = false;

            actualCamera = null;
        }

        #endregion
        #region Paralelizado

        /// <summary>
        /// Runs synchronously from PrepareForDraw. It lowers the finished flag for the duration of
        /// the sort and raises it again on every path, including when no sort is done.
        /// </summary>
        private void OrderMovableListByRQG()
        {
            dBase.RQG3DOrderingThreadFinished = false;

            // With 0 or 1 movables orderRQG stays set, so the sort runs on the first frame that
            // has at least two.
            if (orderRQG == true && movableList.Count > 1)
            {
                orderRQG = false;

                // tempMovList is refilled with the current order and passed to the merge sort
                // together with the list.
                tempMovList.Clear();

                for (int a = 0; a < movableList.Count; a++)
                {
                    tempMovList.Add(movableList[a]);
                }

                // Sorts the whole range, indices 0 to Count-1. For example, 10 movables give 0..9.
                dBase.Basics.MergeSortMovable(movableList, tempMovList, 0, movableList.Count - 1);
            }

            dBase.RQG3DOrderingThreadFinished = true;
        }

        private System.Collections.Generic.List<cGenericMovable> tempMovList = new System.Collections.Generic.List<cGenericMovable>();

        /// <summary>
        /// Lanza la ordenacion de los movables por RQG en caso de que toque ordenarlos.
        /// </summary>
        public void CheckRQGOrderingTime()
        {
            if (RQGOrderTimer.GetZero())
            {
                orderRQG = true;
                RQGOrderTimer.ActualTime = RQGOrderTime;
            }

            RQGOrderTimer.Update();
        }


        private cTimer RQGOrderTimer;

        private float _RQGOrderTime;
        public float RQGOrderTime
        {
            get { return _RQGOrderTime; }
            set { _RQGOrderTime = value; }
        }

        private bool orderRQG;

        #endregion

        #region LISTAS

        #region Initializacion y Setters
        public void Initialize()
        {
        }
        #endregion

        #region movableList
        private List<cGenericMovable> movableList = new List<cGenericMovable>();

        /// <summary>
        /// Only 3D movables are accepted here, although the list holds them as cGenericMovable.
        /// </summary>
        public void AddMovable(cMovable3D mov)
        {
            movableList.Add(mov);
        }

        public int NumActualMovables
        {
            get { return movableList.Count; }
        }

        /// <summary>
        /// No range check: an index outside 0..NumActualMovables-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public cGenericMovable GetMovable(int index)
        {
            return movableList[index];
        }
        #endregion

        #region cameraList
        private List<cCamera> cameraList = new List<cCamera>();
        public void AddCamera(cCamera cam)
        {
            cameraList.Add(cam);
        }

        public int NumActualCameras
        {
            get { return cameraList.Count; }
        }

        public cCamera GetCamera(int index) //devuelve ese camara
        {
            return cameraList[index];
        }
        #endregion

        #region basicLightList
        private List<cBasicLight> basicLightList = new List<cBasicLight>();

        public void AddBasicLight(cBasicLight l)
        {
            basicLightList.Add(l);
        }

        public int NumActualBasicLights
        {
            get { return basicLightList.Count; }
        }

        public cBasicLight GetBasicLight(int index) //devuelve ese light
        {
            return basicLightList[index];
        }
        #endregion

        #region lightList
        /// <summary>
        /// Type is matched as an exact, case-sensitive string, and any other value is ignored. If
        /// Type does not match the object's class, the cast throws InvalidCastException.
        /// </summary>
        public void AddLight(cLight l)
        {
            // si l.type=="basicLight" lo añado como un AddBasicLight, si es "softLight" lo pongo como soft

            if (l.Type == "basicLight")
            {
                AddBasicLight((cBasicLight)l);
            }
            else
            {
                if (l.Type == "softLight")
                {
                    AddSoftLight((cSoftLight)l);
                }
            }
        }
        #endregion

        #region softLightList
        private List<cSoftLight> softLightList = new List<cSoftLight>();

        /// <summary>
        /// No suelen utilizarlo los jugadores, la mayoría usarían AddLight de la clase 
        /// cSceneManager3D, aunque lo dejo para luces especiales que apliquen
        /// hacia objetos especificos para que no siempre se aplique a todos.
        /// </summary>
        public void AddSoftLight(cSoftLight l)
        {
            softLightList.Add(l);
        }


        public int NumActualSoftLights
        {
            get { return softLightList.Count; }
        }

        public cSoftLight GetSoftLight(int index) //devuelve ese light
        {
            return softLightList[index];
        }
        #endregion

        #region RootNode
        public SceneNode RootNode
        {
            get { return dMainNode; }
        }
        #endregion
        #region ActualCamera
        private cCamera actualCamera;

        public cCamera ActualCamera
        {
            get { return actualCamera; }
            set { actualCamera = value; }
        }
        #endregion

        #endregion

        #region Skies
        public cSkyBoxManager SkyBoxManager
        {
            get { return null; }
        }

        public cSkySphereManager SkySphereManager
        {
            get { return null; }
        }

        public TextureCube SkyTexture
        {
            get { return null; }
        }

        public bool SkyActive
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region DoF
        public cDepthOfFieldManager DoFManager
        {
            get { return null; }
        }

        #endregion

        #region Updates
        /// <summary>
        /// Updates every camera, including those whose viewport is inactive.
        /// </summary>
        public void Update() // actualiza las camaras
        {

            for (int i = 0; i < cameraList.Count; i++)
            {
                cameraList[i].Update();
            }
        }
        #endregion

        #region Calculos
        private void CalculateInheritance()
        {
            // The root starts from the identity matrix, so it adds no parent transform.
            dMainNode.TakeHeritage(Matrix.Identity);
        }

        #endregion

        #region Borrado efecto escena y prepare/draw
        /// <summary>
        /// Called at the start of every cBase.Draw, including frames that draw nothing else.
        /// </summary>
        public void CleanBufferAndPrepare() //borra el buffer de imagen
        {
            dBase.GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.Black);
        }

        /// <summary>
        /// Transforms are calculated before the sort is requested and run, so the sort sees this
        /// frame's state.
        /// </summary>
        public void PrepareForDraw()
        {
            CalculateInheritance();

            CheckRQGOrderingTime();

            OrderMovableListByRQG();
        }

        public void Draw()
        {
            // After the loop this holds the last active camera, or stays null when no camera is
            // active.
            actualCamera = null;

            // Guardamos el Viewport inicial, antes de dibujar por ninguna cámara
            Viewport previousViewport = dBase.GraphicsDevice.Viewport;

            cCamera cam;

            for (int i = 0; i < cameraList.Count; i++)
            {
                if (cameraList[i].ViewportActive == true)
                {
                    cam = cameraList[i];    

                    actualCamera = cam;

                    dBase.GraphicsDevice.Viewport = cam.Viewport;

                    // Every movable is drawn once per active camera. For example, 2 cameras and 50
                    // movables give 100 Draw calls.
                    for (int j = 0; j < movableList.Count; j++)
                    {
                        movableList[j].Draw(cGenericMovable.cDrawMode.simple, null);
                    }
                                   
                }
            }

            // IMPORTANTE!: Por supuesto restaurar el Viewport de antes de empezar a dibujar por ninguna cámara
            dBase.GraphicsDevice.Viewport = previousViewport;
        }

        #endregion
    }
}
