namespace ALRIMEX.SteamShooter.Game
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (SteamShooter game = new SteamShooter())
            {
                game.Components.Add(new Stubs.KeyboardGamePad(game));
                game.Run();
            }
        }
    }
#endif
}
