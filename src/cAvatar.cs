/*
 * Puts an XNA avatar into a 3D scene. It loads the current player's signed-in avatar, or a random
 * one if no gamer is signed in at that index. Each frame it builds the world matrix from a 2D
 * position and one of eight grid facing directions. It starts a new skeletal animation only when
 * the requested animation type changes. The first Update call only loads the renderer, and
 * matrices and animation choice start on the next call; Draw shows nothing until then, or while
 * the type is a_nula.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using SpriteSheetRuntime;


/// <summary>
/// Callers drive the avatar by writing the public fields avatarPosition2D, avatarDireccion, enMenu
/// and tipoAnimacionAvatar before each Update.
/// </summary>
public class cAvatar : cMovable3D
{
    /// <summary>
    /// a_nula has no animation branch in Update and makes Draw skip rendering; every other value
    /// maps to one or more animation actions.
    /// </summary>
    public enum cTipoAnimacionAvatar { a_nula, a_parado, a_paradoDisparando, a_andando, a_andandoDisparando, a_corriendo, a_corriendoDisparando, a_aturdido, a_atacando, a_muriendo };

    private AvatarRenderer avatarRenderer;
    private cManejadorAnimacionesAvatar manejadorAnimacionesAvatar;

    /// <summary>
    /// Only true when the gamer's own avatar was loaded, so LoadAvatar falls back to a random
    /// description whenever this is already set.
    /// </summary>
    private bool signedin = false;
    private bool avatarLoaded = false;
    
    public cTipoAnimacionAvatar tipoAnimacionAvatar;
    /// <summary>
    /// Both fields start at a_nula, the enum's default, so setting a_nula first triggers no
    /// animation and setting the same type again never restarts one.
    /// </summary>
    public cTipoAnimacionAvatar tipoAnimacionAnteriorAvatar;
    public bool debug = false;
    public bool enMenu = false;
    
    public Vector2 avatarDireccion = Vector2.Zero;
    /// <summary>
    /// Copied into X and Y of the 3D position on every camera-enabled Update with Z forced to 0, so
    /// this is the only way to move the avatar.
    /// </summary>
    public Vector2 avatarPosition2D = POSICIONATOMARPORCULO2D;
    private Vector3 avatarPosition = POSICIONATOMARPORCULO;

    /// <summary>
    /// Applied uniformly as the first transform, before any rotation or translation.
    /// </summary>
    public float avatarScale = 150.0f;

    public cAvatar(cBase baseVariable)
        : base(baseVariable, 0, "avatar_", true)
    {
        MovableType = cMovableType.movable3D;
        // Created here rather than in LoadAvatar because Update advances it on every call,
        // including the loading frame.
        manejadorAnimacionesAvatar = new cManejadorAnimacionesAvatar(dBase);
    }

    private void LoadAvatar()
    {
        bool avatarDelGamerCargado = false;

        //Cargar el avatar del gamer
        if (Gamer.SignedInGamers[dBase.Input.IndicePlayerActual] != null && signedin == false)
        {
            avatarRenderer = new AvatarRenderer(Gamer.SignedInGamers[dBase.Input.IndicePlayerActual].Avatar, true);
            signedin = true;
            avatarDelGamerCargado = true;
        }
        //Cargar uno ramdom
        if (avatarDelGamerCargado == false)
        {
            // Reached when no gamer is signed in at IndicePlayerActual.
            avatarRenderer = new AvatarRenderer(AvatarDescription.CreateRandom());
        }

        // Set on either path, so loading runs once; a gamer who signs in later does not replace a
        // random avatar.
        avatarLoaded = true;
    }

    public void Update(GameTime gameTime)
    {
        // On the loading frame the previous-type field is not updated, so a type requested early
        // is still treated as a change on the next call.
        if (avatarLoaded == false)
        {
            LoadAvatar();
        }
        else
        {
            // Without a camera the renderer keeps its previous World, View and Projection.
            if (dBase.SceneManager3D.NumActualCameras > 0)
            {
                //Transformation
                avatarPosition.X = avatarPosition2D.X;
                avatarPosition.Y = avatarPosition2D.Y;
                avatarPosition.Z = 0.0f;

                float PI = (float)System.Math.PI;
                float rotationZ = 0.0f;
                float rotationX = PI / 3.0f;
                float rotationY = 0.0f;

                // Directions are matched exactly against the eight integer grid vectors, so a
                // normalized diagonal such as (0.707, 0.707) or a zero vector falls through to the
                // enMenu or default branch. Z rotation steps by PI/4 around the compass: (0,1)
                // gives 0, (-1,1) PI/4, up to (1,1) at 7PI/4. X tilt is PI/3 for directions with y
                // = 1, 2PI/3 for y = -1, and PI/2 for the two sideways cases. Those sideways cases
                // also turn by PI/6 about Y, with opposite signs.
                if (avatarDireccion == new Vector2(0.0f, 1.0f))
                {
                    rotationZ = 0.0f;
                    rotationX = PI / 3.0f;
                    rotationY = 0.0f;
                }
                else if (avatarDireccion == new Vector2(-1.0f, 1.0f))
                {
                    rotationZ = PI / 4.0f;
                    rotationX = PI / 3.0f;
                    rotationY = 0.0f;
                }
                else if (avatarDireccion == new Vector2(-1.0f, 0.0f))
                {
                    rotationZ = PI / 2.0f;
                    rotationX = PI / 2.0f;
                    rotationY = PI / 6.0f;
                }
                else if (avatarDireccion == new Vector2(-1.0f, -1.0f))
                {
                    rotationZ = PI - PI / 4.0f;
                    rotationX = PI - PI / 3.0f;
                    rotationY = 0.0f;
                }
                else if (avatarDireccion == new Vector2(0.0f, -1.0f))
                {
                    rotationZ = PI;
                    rotationX = PI - PI / 3.0f;
                    rotationY = 0.0f;
                }
                else if (avatarDireccion == new Vector2(1.0f, -1.0f))
                {
                    rotationZ = PI + PI / 4.0f;
                    rotationX = PI - PI / 3.0f;
                    rotationY = 0.0f;
                }
                else if (avatarDireccion == new Vector2(1.0f, 0.0f))
                {
                    rotationZ = PI + PI / 2.0f;
                    rotationX = PI / 2.0f;
                    rotationY = -PI / 6.0f;
                }
                else if (avatarDireccion == new Vector2(1.0f, 1.0f))
                {
                    rotationZ = 2.0f * PI - PI / 4.0f;
                    rotationX = PI / 3.0f;
                    rotationY = 0.0f;
                }
                else if (enMenu)
                {
                    rotationZ = 0.0f;
                    rotationX = 0.0f;
                    rotationY = PI;
                }
                else
                {
                    rotationZ = 0.0f;
                    rotationX = 0.0f;
                    rotationY = 0.0f;
                }

                // XNA multiplies row vectors, so scale applies first and translation last.
                avatarRenderer.World = Matrix.CreateScale(avatarScale) /*rotación básica para orientar el modelo hacia la cámara durante la presentación*/ *Matrix.CreateRotationX(rotationX)/*rotación del avatar en el menú*/ *Matrix.CreateRotationY(rotationY) * Matrix.CreateRotationZ(rotationZ) *Matrix.CreateTranslation(avatarPosition);

                // View and projection are refreshed each frame so the avatar follows whichever
                // camera is current.
                avatarRenderer.View = dBase.SceneManager3D.ActualCamera.View;
                avatarRenderer.Projection = dBase.SceneManager3D.ActualCamera.Projection;
            }

            if (tipoAnimacionAvatar != tipoAnimacionAnteriorAvatar)
            {
                if (tipoAnimacionAvatar == cTipoAnimacionAvatar.a_andando)
                {
                    manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.andando, false);
                }
                else if (tipoAnimacionAvatar == cTipoAnimacionAvatar.a_andandoDisparando)
                {
                    manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.andandoDisparando, false);
                }
                else if (tipoAnimacionAvatar == cTipoAnimacionAvatar.a_atacando)
                {
                    // Even split between the two attack variants.
                    if (dBase.Randomizer.GetRandomFloat(0.0f, 100.0f) < 50.0f)
                    {
                        manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.atacandoA, false);
                    }
                    else
                    {
                        manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.atacandoB, false);
                    }
                }
                else if (tipoAnimacionAvatar == cTipoAnimacionAvatar.a_aturdido)
                {
                    manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.aturdido, false);
                }
                else if (tipoAnimacionAvatar == cTipoAnimacionAvatar.a_corriendo)
                {
                    manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.corriendo, false);
                }
                else if (tipoAnimacionAvatar == cTipoAnimacionAvatar.a_corriendoDisparando)
                {
                    manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.corriendoDisparando, false);
                }
                else if (tipoAnimacionAvatar == cTipoAnimacionAvatar.a_muriendo)
                {
                    manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.muriendo, false);
                }
                else if (tipoAnimacionAvatar == cTipoAnimacionAvatar.a_parado)
                {
                    // Each band is 11 points wide and the roll is drawn from 0 to 100. paradoA
                    // owns two bands, 0–11 and 55–66, so it gets about 22%. B through G get about
                    // 11% each, and H takes 88–100, about 12%. For example, a roll of 60.3 fails
                    // every test up to < 55 and passes < 66, so it picks paradoA.
                    float randomState = dBase.Randomizer.GetRandomFloat(0.0f, 100.0f);
                    if (randomState < 11.0f)
                    {
                        manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.paradoA, false);
                    }
                    else if (randomState < 22.0f)
                    {
                        manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.paradoB, false);
                    }
                    else if (randomState < 33.0f)
                    {
                        manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.paradoC, false);
                    }
                    else if (randomState < 44.0f)
                    {
                        manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.paradoD, false);
                    }
                    else if (randomState < 55.0f)
                    {
                        manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.paradoE, false);
                    }
                    else if (randomState < 66.0f)
                    {
                        manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.paradoA, false);
                    }
                    else if (randomState < 77.0f)
                    {
                        manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.paradoF, false);
                    }
                    else if (randomState < 88.0f)
                    {
                        manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.paradoG, false);
                    }
                    else
                    {
                        manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.paradoH, false);
                    }
                }
                else if (tipoAnimacionAvatar == cTipoAnimacionAvatar.a_paradoDisparando)
                {
                    manejadorAnimacionesAvatar.Activate(cManejadorAnimacionesAvatar.cAnimationAction.paradoDisparando, false);
                }
            }

            // Recorded after the comparison so the next frame only reacts to a new change.
            tipoAnimacionAnteriorAvatar = tipoAnimacionAvatar;
        }

        // Runs on every call, including the loading frame, so animation time keeps advancing even
        // while the type does not change.
        manejadorAnimacionesAvatar.Update(gameTime);
    }

    public override void Draw(cDrawMode mode, Effect effect)
    {
        // The pose comes from the animation handler's current bone transforms and expression, so
        // Draw must follow at least one Update after the type was set.
        if (avatarLoaded && tipoAnimacionAvatar != cTipoAnimacionAvatar.a_nula)
        {
            avatarRenderer.Draw(manejadorAnimacionesAvatar.CurrentBoneTransforms, manejadorAnimacionesAvatar.CustomExpression);
        }
    }
}
