namespace ALRIMEX.SteamShooter.Objets.Ennemis;

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA.GenerateursParticules;

public abstract class Ennemi : ObjetVolant
{
    /// <summary>
    /// This builds a new list on every access from the Arme components currently attached.
    /// </summary>
    public List<Arme> Armes => this.GetComposants<Arme>().Values.ToList();

    /// <summary>Si FAUX les tirs d'ennemis sont traités comme du bruit de fond</summary>
    public bool PeutEviterTir { get; set; }

    /// <summary>S'il l'ennemi possède un bouclier pour s'opposer aux dégâts reçus</summary>
    public TypeDegat TypeBouclier { get; set; }

    /// <summary>S'il l'ennemi peut recevoir des dégâts</summary>
    public bool EstVulnerable { get; set; }

    /// <summary>Si FAUX ne sera désactivé en arrivant hors du screen, peut être utile pour les clones par exemple</summary>
    protected bool InactiveHorsScreen { get; set; }

    public event EventHandler<ParticulesEventArgs> Tir;

    /// <summary>Instancie un ennemi qui pourra être sollicité pour tirer</summary>
    public Ennemi(Texture2DSprites texture, Texture2D textureBarreDeVie, int vie) : base(texture, textureBarreDeVie, vie)
    {
        this.Profondeur = 0.75f;
        this.InactiveHorsScreen = true;
        this.EstVulnerable = true;
        // Written as an unqualified assignment, so RecordTime is assumed to be an inherited
        // member.
        RecordTime = true;
    }

    public abstract void SetArmes(Arme arme);

    /// <summary>Permet à la gestion de pattern d'informer l'ennemi de la position relative du Joueur</summary>
    public virtual void UpdatePositionRelativeJoueur(Joueur joueur)
    {

    }

    public override void Update(GameTime gameTime, float multiplicateurVitesse)
    {
        // si les munitions sont sorties de l'écran alors elle sont désactivées
        if (this.Armes != null && this.Armes.Count > 0)
        {
            // A weapon is turned off when the enemy is dead or off-screen (unless
            // InactiveHorsScreen is false). Otherwise an already active weapon stays on, and an
            // inactive one takes the value of InactiveHorsScreen.
            foreach (Arme arme in this.Armes) arme.IsActive = ((!this.InactiveHorsScreen || this.ElementGraphique.IntersectRectangle(new Rectangle(0, 0, Global.ScreenWidth, Global.ScreenHeight))) && this.Vie > 0) ? (!arme.IsActive ? this.InactiveHorsScreen : true) : false;
        }

        base.Update(gameTime, multiplicateurVitesse);
    }

    /// <summary>
    /// This relays weapon shots to subscribers as the enemy's own Tir event, with the enemy as
    /// sender.
    /// </summary>
    protected void OnTir(ParticulesEventArgs e) { if (Tir != null) Tir(this, e); }

    protected void Arme_ParticuleCreated(object sender, ParticulesEventArgs e)
    {
        OnTir(e);
    }
}

public class EnnemiDroid04(Texture2DSprites texture, Texture2D textureBarreDeVie, int vie) : Ennemi(texture, textureBarreDeVie, vie)
{
    #region " Méthode(s) "

    public override void SetArmes(Arme arme)
    {
        Arme newArme;
        // Each enemy works on its own clone, so state such as the angle and active flag is never
        // shared with the template weapon.
        newArme = arme.Clone();
        newArme.IsActive = false;
        newArme.Angle = -90;
        newArme.ParticulesCreated += Arme_ParticuleCreated;
        // The weapon starts inactive and is enabled only by Update once the enemy is on-screen.
        this.AddOrUpdateComposant("Arme1", newArme, new Vector2(59, 23), profondeur: -0.001f);
    }

    #endregion

}
