// Stand-in for XNA 4.0's Gamer, SignedInGamer, their collection and sign-in event args
// (Microsoft.Xna.Framework.GamerServices), which MonoGame does not have. Each pad has a local profile
// ("Player1" to "Player4"), signed in and not a guest, so that the game's storage and scores work; none is
// signed in to an online service. Nobody signs in or out during a run.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A player profile.
    /// </summary>
    public abstract class Gamer
    {
        private static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers { get { return signedInGamers; } }

        public string Gamertag { get; protected set; }
    }

    /// <summary>
    /// A profile signed in on a pad.
    /// </summary>
    public sealed class SignedInGamer : Gamer
    {
        public static event EventHandler<SignedInEventArgs> SignedIn;

        public static event EventHandler<SignedOutEventArgs> SignedOut;

        internal SignedInGamer(PlayerIndex playerIndex)
        {
            this.PlayerIndex = playerIndex;
            this.Gamertag = "Player" + ((int)playerIndex + 1);
        }

        public PlayerIndex PlayerIndex { get; private set; }

        public bool IsGuest { get { return false; } }

        public bool IsSignedInToLive { get { return false; } }
    }

    /// <summary>
    /// The signed-in profiles, by pad.
    /// </summary>
    public sealed class SignedInGamerCollection
    {
        private readonly SignedInGamer[] gamers = new SignedInGamer[4];

        internal SignedInGamerCollection()
        {
            for (int i = 0; i < gamers.Length; i++)
            {
                gamers[i] = new SignedInGamer((PlayerIndex)i);
            }
        }

        public SignedInGamer this[PlayerIndex index] { get { return gamers[(int)index]; } }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInEventArgs(SignedInGamer gamer)
        {
            this.Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer)
        {
            this.Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    /// <summary>
    /// The component that runs the gamer services; there is nothing to run here.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }
}
