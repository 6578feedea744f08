/*
 * Turns upgrade levels into particle-generator settings: the fire rate becomes a countdown trigger
 * keyed "Temporel", the multi-shot level becomes the particles per generation, and the guidance
 * level and speed together pick the particle properties and movement potential. The constructor
 * sets these through the property setters, and later setters overwrite what earlier ones built.
 * Update drops particles that have left the screen margin and then runs the generator's own
 * update. Clone rebuilds an equal weapon through the constructor by dividing the stored spread
 * back by the multi-shot level.
 */
namespace ALRIMEX.SteamShooter.Objets;

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.IA;
using ALRIMEX.Library.IA.Collisions;
using ALRIMEX.Library.IA.GenerateursParticules;
using ALRIMEX.Library.IA.Triggers;

public class Arme : GenerateurParticules
{
    public TypeDegat TypeDegat { get; set; }

    public int NiveauPuissance { get; set; }

    private int niveauCadence;

    public int NiveauCadence
    {
        get => niveauCadence;
        set
        {
            niveauCadence = value;
            // Calcul d'un temps de reload entre 400 et 50 en fonction du niveau
            TimeSpan reloadAttendu = TimeSpan.FromMilliseconds(50);
            // Example: level 0 gives 400 ms, level 5 gives 290 ms and level 12 gives 136 ms, while
            // any level above 12 drops straight to 50 ms. A negative level gives more than 400 ms.
            if (value <= 12) reloadAttendu = TimeSpan.FromMilliseconds(400 - 22 * value);
            // The existing entry is replaced rather than added again, so the level can be set many
            // times without a second "Temporel" key.
            if (this.Triggers.ContainsKey("Temporel")) this.Triggers["Temporel"] = new TriggerCompteARebour(null, reloadAttendu);
            else this.Triggers.Add("Temporel", new TriggerCompteARebour(null, reloadAttendu));
        }
    }

    /// <summary>
    /// Level 0 fires one particle per generation and level 2 fires three.
    /// </summary>
    public int NiveauMultiTir { get => this.ParticuleParGeneration - 1; set => this.ParticuleParGeneration = value + 1; }

    private int niveauGuidage;

    public int NiveauGuidage
    {
        get => niveauGuidage;
        set
        {
            niveauGuidage = value;

            if (value > 0)
            {
                // Example: guidance level 2 gives 940 here and a third movement argument of 70.
                this.ProprietesParticules = new ProprietesParticuleCibleElement2D((800 + (value * 70)));
                // During construction VitesseMunitions is still its default here, and the
                // constructor's final speed assignment rebuilds this movement potential.
                this.PotentielMouvementParticules = new PotentielMouvement(100, this.VitesseMunitions, value * 35);
            }
            else
            {
                this.ProprietesParticules = new ProprietesParticuleBasic(850);
                this.PotentielMouvementParticules = new PotentielMouvement(this.VitesseMunitions);
            }
        }
    }

    private float vitesseMunitions;

    public float VitesseMunitions
    {
        get => this.vitesseMunitions;
        set
        {
            this.vitesseMunitions = value;

            // Guided movement is rebuilt with NiveauGuidage * 30, so level 2 gives 60 and replaces
            // the 70 set by the guidance setter.
            if (this.NiveauGuidage > 0) this.PotentielMouvementParticules = new PotentielMouvement(100, value, this.NiveauGuidage * 30);
            else this.PotentielMouvementParticules = new PotentielMouvement(value);
        }
    }

    public int Degats
    {
        get
        {
            // Example: power 3 gives 16. Power -5 gives 0, which falls back to 10, but power -3
            // still gives 4.
            int degats = 10 + (this.NiveauPuissance * 2);
            if (degats <= 0) degats = 10;

            return degats;
        }
    }

    /// <summary>
    /// Each multi-shot level adds 36 degrees of spread by default.
    /// </summary>
    public Arme(int niveauPuissance, int niveauCadence, int niveauMultiTir, int niveauGuidage, TypeDegat typeDegat, Texture2DSprites textureMunitions, string sprite) :
        this(niveauPuissance, niveauCadence, niveauMultiTir, 36, niveauGuidage, typeDegat, textureMunitions, sprite)
    { }

    public Arme(int niveauPuissance, int niveauCadence, int niveauMultiTir, float angleDispersion, int niveauGuidage, TypeDegat typeDegat, Texture2DSprites textureMunitions, string sprite)
    {
        // Fire rate is set before the spread and multi-shot level, and guidance is set before the
        // speed, because each setter rebuilds the generator state from the values already present.
        this.ProfondeurParticuleRelative = 0.0001f;
        this.NiveauPuissance = niveauPuissance;
        this.NiveauCadence = niveauCadence;
        // The total spread scales with the multi-shot level, so 36 × 2 gives 72, and level 0 gives
        // no spread.
        this.AngleDispersion = angleDispersion * niveauMultiTir;
        this.NiveauMultiTir = niveauMultiTir;
        this.NiveauGuidage = niveauGuidage;
        this.SetTypeDegat(typeDegat, textureMunitions, sprite);
        this.SpriteEffectsParticules = SpriteEffects.FlipHorizontally;
        this.FlipHorizontally = true;
        this.VitesseMunitions = 500;
    }

    #region " Méthodes "

    /// <summary>Met à jour l'etat des munitions</summary>
    public override void Update(GameTime gameTime, float multiplicateurVitesse)
    {
        // Déclare des particules désactivées (sans doute sorties de l'écran)
        if (this.Particules != null && this.Particules.Count > 0)
        {
            // The index steps back after each removal so the element that shifts into the freed
            // slot is still checked.
            for (int iP = 0; iP < this.Particules.Count; iP++)
            {
                // The kept area reaches 50 px past every screen edge; for example, an 800 px wide
                // screen keeps particles from x -50 to x 850.
                if (!this.Particules[iP].IntersectRectangle(new Rectangle(-50, -50, Global.ScreenWidth + 100, Global.ScreenHeight + 100)))
                {
                    this.Particules.RemoveAt(iP);
                    iP--;
                }
            }
        }

        base.Update(gameTime, multiplicateurVitesse);
    }

    public void SetTypeDegat(TypeDegat typeDegat, Texture2DSprites textureMunitions, string sprite)
    {
        this.TypeDegat = typeDegat;

        this.TexturesParticules = new List<Texture2DSprites> { textureMunitions };
        // A sprite name not listed here keeps the previous CollisionShapeParticules unchanged.
        switch (sprite)
        {
            case "BalleSteam" or "BalleEnnemis":
                this.CollisionShapeParticules = new CollisionCircle(new Vector2(56, 30), 6, false);
                break;
            case "EnergieEnnemis" or "EnergieSteam":
                this.CollisionShapeParticules = new CollisionCircle(new Vector2(56, 30), 6, false);
                break;

            case "BalleSlidingTank" or "BalleFlyingTank":
                this.CollisionShapeParticules = new CollisionCircle(new Vector2(16, 30), 11, false);
                break;
            case "EnergieSlidingTank" or "EnergieFlyingTank":
                this.CollisionShapeParticules = new CollisionCircle(new Vector2(16, 30), 11, false);
                break;

            case "BalleSkeleton" or "BalleBallTank":
                this.CollisionShapeParticules = new CollisionCircle(new Vector2(18, 30), 13, false);
                break;
            case "EnergieSkeleton" or "EnergieBallTank":
                this.CollisionShapeParticules = new CollisionCircle(new Vector2(18, 30), 13, false);
                break;

            case "BalleProfessor":
                this.CollisionShapeParticules = new CollisionCircle(new Vector2(65, 30), 10, false);
                break;
            case "EnergieProfessor":
                this.CollisionShapeParticules = new CollisionCircle(new Vector2(50, 30), 12, false);
                break;
        }
        this.SpritesParticules = new List<string> { sprite };
    }

    protected override Particule GetNewParticule()
    {
        // Each new munition takes the TypeDegat current at its creation, so SetTypeDegat affects
        // only shots created afterwards.
        return new Munition(this.TypeDegat) { FlipHorizontally = true };
    }

    public Arme Clone()
    {
        // Dividing by the multi-shot level restores the per-level angle, so 72 / 2 gives 36; level
        // 0 falls back to 36. An empty or null texture or sprite list passes null.
        return new Arme(this.NiveauPuissance, this.NiveauCadence, this.NiveauMultiTir, this.NiveauMultiTir > 0 ? this.AngleDispersion / this.NiveauMultiTir : 36, this.NiveauGuidage, this.TypeDegat,
                            (this.TexturesParticules == null || this.TexturesParticules.Count <= 0) ? null : this.TexturesParticules.First(), (this.SpritesParticules == null || this.SpritesParticules.Count <= 0) ? null : this.SpritesParticules.First());
    }
    #endregion
}
