/*
 * Declares enumerations for damage kind, game mode, difficulty, weapon kind and enemy movement
 * script; no member sets an explicit value, so each member's number is its position, starting at
 * zero.
 */
using System;

namespace ALRIMEX.SteamShooter.Objets
{
    public enum TypeDegat
    {
        /// <summary>
        /// Random is 0, so it is the default of any unset TypeDegat.
        /// </summary>
        Random,
        Balle,
        Energie,
        Tous
    }

    public enum TypePartie
    {
        Histoire,
        Survival,
        TimeAttack
    }

    public enum Difficulte
    {
        /// <summary>
        /// Easy is 0, the default Difficulte.
        /// </summary>
        Easy,
        Normal,
        Hard
    }

    public enum TypeArme
    {
        Random,
        Base, MultiFusil, Missile, MultiMissile
    }

    public enum TypeMovingScript
    {
        /// <summary>
        /// Random is 0; Horizontal through Robot4Pause2RBis then take 1 to 10.
        /// </summary>
        Random,
        // Below index 11: the continuations that other scripts end with (goto case in
        // EnnemisProcessor.GetActionScript); a random script is never one of them.
        Horizontal,
        Vertical,
        PauseLateralSlalomHautLangue,
        PauseLateralSlalomBasLangue,
        Robot2Pause1Bis,
        Robot2Pause2Bis,
        Robot3Pause1LBis,
        Robot3Pause2LBis,
        Robot4Pause1RBis,
        Robot4Pause2RBis,
        /// <summary>
        /// Slalom20D is 11, the first value past the continuation block; inserting a member above
        /// it shifts every later number.
        /// </summary>
        Slalom20D,
        Slalom20G,
        Slalom27,
        SlalomHaut20D,
        SlalomHaut20G,
        Pause,
        SlalomPause,
        PauseSlalom,
        PauseLateralSlalomHaut,
        PauseLateralSlalomBas,
        Diagonale,
        Robot2Pause1,
        Robot2Pause2,
        Robot2Diagonale1,
        Robot2Diagonale2,
        Robot3Pause1L,
        Robot3Pause2L,
        Robot3Diagonale1L,
        Robot3Diagonale2L,
        Robot4Pause1R,
        Robot4Pause2R,
        Robot4Diagonale1R,
        Robot4Diagonale2R
    }
}
