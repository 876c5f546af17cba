// Stand-in for XNA 4.0's Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in, trial mode and
// marketplace), which MonoGame does not have. It is not a rebuild of that service: nobody is ever
// signed in, the game always runs as an unpaid trial, and the marketplace guide shows nothing.
// Only the members the game calls are here.
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        // Unpaid: the game never changes this; only a test's own call may.
        public static bool IsTrialMode = true;

        // No guide overlay is ever shown.
        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }

    public class SignedInGamer : Gamer
    {
        public GamerPrivileges Privileges
        {
            get { return new GamerPrivileges(); }
        }
    }

    public class SignedInGamerCollection
    {
        // Nobody is signed in on any controller.
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers
        {
            get { return new SignedInGamerCollection(); }
        }
    }
}
