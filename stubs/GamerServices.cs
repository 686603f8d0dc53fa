// Stand-in for Xbox LIVE (Microsoft.Xna.Framework.GamerServices): one local profile, an unpaid trial, no Guide overlay and no avatar renderer.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>The LIVE Guide. The game is unpaid, so the trial stays in force; the overlay never shows.</summary>
    public static class Guide
    {
        private static bool isTrialMode = true;
        private static int peticionesMarketplace = 0;
        private static PlayerIndex ultimoJugadorMarketplace = PlayerIndex.One;
        private static int peticionesSignIn = 0;

        /// <summary>True: the game is a trial. Only a test's own call may set it paid (internal setter).</summary>
        public static bool IsTrialMode
        {
            get { return isTrialMode; }
            internal set { isTrialMode = value; }
        }

        /// <summary>The Guide overlay is never open here.</summary>
        public static bool IsVisible { get { return false; } }

        /// <summary>Test-only: how many times the marketplace (the billing service) was asked for.</summary>
        internal static int PeticionesMarketplace { get { return peticionesMarketplace; } }

        /// <summary>Test-only: the player of the last marketplace request.</summary>
        internal static PlayerIndex UltimoJugadorMarketplace { get { return ultimoJugadorMarketplace; } }

        /// <summary>Test-only: how many times the sign-in pane was asked for.</summary>
        internal static int PeticionesSignIn { get { return peticionesSignIn; } }

        /// <summary>The billing service: records the request, shows nothing and leaves the game unpaid.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            peticionesMarketplace++;
            ultimoJugadorMarketplace = player;
        }

        /// <summary>Records the request; there is no sign-in pane to show.</summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            peticionesSignIn++;
        }
    }

    /// <summary>A player profile; holds the list of profiles signed in on this machine.</summary>
    public abstract class Gamer
    {
        // Un único perfil local, en el mando One, que puede comprar contenido
        private static SignedInGamerCollection signedInGamers = new SignedInGamerCollection(
            new SignedInGamer(PlayerIndex.One, new GamerPrivileges(true)));

        public static SignedInGamerCollection SignedInGamers { get { return signedInGamers; } }
    }

    /// <summary>A profile signed in on one controller.</summary>
    public class SignedInGamer : Gamer
    {
        private PlayerIndex playerIndex;
        private GamerPrivileges privileges;
        private AvatarDescription avatar;

        internal SignedInGamer(PlayerIndex playerIndex, GamerPrivileges privileges)
        {
            this.playerIndex = playerIndex;
            this.privileges = privileges;
            this.avatar = AvatarDescription.CreateRandom();
        }

        public PlayerIndex PlayerIndex { get { return playerIndex; } }

        public GamerPrivileges Privileges { get { return privileges; } }

        public AvatarDescription Avatar { get { return avatar; } }
    }

    /// <summary>The signed-in profiles, by position or by controller.</summary>
    public class SignedInGamerCollection
    {
        private List<SignedInGamer> gamers;

        internal SignedInGamerCollection(params SignedInGamer[] gamers)
        {
            this.gamers = new List<SignedInGamer>(gamers);
        }

        public int Count { get { return gamers.Count; } }

        public SignedInGamer this[int index] { get { return gamers[index]; } }

        /// <summary>The profile on that controller, or null when nobody is signed in there.</summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer gamer in gamers)
                {
                    if (gamer.PlayerIndex == index)
                    {
                        return gamer;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>What a profile is allowed to do.</summary>
    public class GamerPrivileges
    {
        private bool allowPurchaseContent;

        internal GamerPrivileges(bool allowPurchaseContent)
        {
            this.allowPurchaseContent = allowPurchaseContent;
        }

        public bool AllowPurchaseContent { get { return allowPurchaseContent; } }
    }

    /// <summary>Thrown on Xbox when a guest profile uses a LIVE service.</summary>
    public class GamerPrivilegeException : Exception
    {
    }

    /// <summary>The look of an Xbox avatar; there is nothing to describe on this machine.</summary>
    public class AvatarDescription
    {
        internal AvatarDescription()
        {
        }

        public static AvatarDescription CreateRandom()
        {
            return new AvatarDescription();
        }
    }

    /// <summary>An avatar's face; the renderer ignores it.</summary>
    public struct AvatarExpression
    {
    }

    /// <summary>The Xbox avatar renderer, which these machines lack: it keeps its matrices and draws nothing.</summary>
    public class AvatarRenderer
    {
        private Matrix world = Matrix.Identity;
        private Matrix view = Matrix.Identity;
        private Matrix projection = Matrix.Identity;

        public AvatarRenderer(AvatarDescription avatarDescription)
            : this(avatarDescription, false)
        {
        }

        public AvatarRenderer(AvatarDescription avatarDescription, bool useLoadingEffect)
        {
        }

        public Matrix World
        {
            get { return world; }
            set { world = value; }
        }

        public Matrix View
        {
            get { return view; }
            set { view = value; }
        }

        public Matrix Projection
        {
            get { return projection; }
            set { projection = value; }
        }

        /// <summary>Draws nothing: there is no avatar renderer on this machine.</summary>
        public void Draw(IList<Matrix> bones, AvatarExpression expression)
        {
        }
    }
}
