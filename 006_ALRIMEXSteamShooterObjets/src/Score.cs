/*
 * Abstract base for a score whose subclasses supply its display text.
 */
namespace ALRIMEX.SteamShooter.Objets
{
    public abstract class Score
    {
        public abstract string GetStringValue();
    }
}
