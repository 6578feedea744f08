/*
 * Gives this enemy three inactive clones of the given weapon, aimed at -45, -90 and 225 degrees
 * and mounted at separate offsets. Reusing a name replaces the component stored under it.
 */
namespace ALRIMEX.SteamShooter.Objets.Ennemis;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D;

public class EnnemiDroid03(Texture2DSprites texture, Texture2D textureBarreDeVie, int vie) : Ennemi(texture, textureBarreDeVie, vie)
{
    #region " Méthode(s) "

    public override void SetArmes(Arme arme)
    {
        Arme newArme1, newArme2, newArme3;
        newArme1 = arme.Clone();
        newArme1.IsActive = false;
        newArme1.Angle = -45;
        // Only this first clone is subscribed, so only its shots raise the enemy's Tir event.
        newArme1.ParticulesCreated += this.Arme_ParticuleCreated;

        newArme2 = arme.Clone();
        newArme2.IsActive = false;
        newArme2.Angle = -90;

        newArme3 = arme.Clone();
        newArme3.IsActive = false;
        newArme3.Angle = 225;

        this.AddOrUpdateComposant("Arme1", newArme1, new Vector2(79, 47), profondeur: -0.001f);
        this.AddOrUpdateComposant("Arme2", newArme2, new Vector2(63, 40), profondeur: -0.001f);
        this.AddOrUpdateComposant("Arme3", newArme3, new Vector2(41, 46), profondeur: -0.001f);
    }
    #endregion
}
