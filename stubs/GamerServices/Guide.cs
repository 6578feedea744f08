// Stand-in for XNA 4.0's Microsoft.Xna.Framework.GamerServices (the console's sign-in and marketplace services),
// which MonoGame does not have. A plain stand-in with only the members the game calls: the Guide is never
// shown, nothing can be bought, and the game stays in trial mode (unpaid). Only a test may change that.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The system's guide: sign-in, marketplace and the licence of the game.
    /// </summary>
    public static class Guide
    {
        static Guide()
        {
            IsTrialMode = true;
        }

        /// <summary>
        /// The guide is never shown here.
        /// </summary>
        public static bool IsVisible { get { return false; } }

        /// <summary>
        /// True: the game has not been bought.
        /// </summary>
        public static bool IsTrialMode { get; internal set; }

        /// <summary>
        /// No sign-in service here: nobody signs in to an online account.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        /// <summary>
        /// No marketplace here: nothing is bought.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }
}
