using System;

namespace ALRIMEX.SteamShooter.Objets
{
    /// <summary>
    /// Random is the first member, so it is the default value of an unset TypeDegat field; the same
    /// holds for TypeArme and TypeMovingScript.
    /// </summary>
    public enum TypeDegat
    {
        Random,
        Balle,
        Energie,
        Tous
    }

    public enum TypePartie
    {
        Story,
        Survival,
        TimeAttack
    }

    public enum Difficulte
    {
        Easy,
        Normal,
        Hard
    }

    public enum TypeArme
    {
        Random,
        Base, MultiFusil, Missile, MultiMissile
    }

    /// <summary>
    /// Members carry implicit values from zero in declaration order, so inserting or reordering one
    /// shifts every later value stored or compared as an integer.
    /// </summary>
    public enum TypeMovingScript
    {
        Random,
        Fixe,
        PositionFixe,
        ScrollHSimple,
        ScrollHPause,
        ScrollVSimple,
        ScrollVPause,
        ReverseScrollHSimple,
        ReverseScrollHPause,
        ReverseScrollVSimple,
        ReverseScrollVPause,
        TourHoraire,
        ReverseTourHoraire,
        Huit,
        ReverseHuit,
        Losange,
        ReverseLosange,
        LeftLosange,
        ReverseLeftLosange
    }
}
