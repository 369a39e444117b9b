// Stand-in for Microsoft.Xna.Framework.GamerServices, the console sign-in and marketplace
// services that MonoGame does not have. No purchase can be made: the game is always a trial
// unless a test's own call sets SimulateTrialMode to false.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>Unpaid by default; only a test sets it.</summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode => SimulateTrialMode;

        /// <summary>There is no system overlay.</summary>
        public static bool IsVisible => false;

        /// <summary>There is no marketplace to sign into, so the purchase always fails.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            throw new InvalidOperationException("No marketplace is available.");
        }
    }

    /// <summary>Does nothing: there are no gamer services to pump.</summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }
}
