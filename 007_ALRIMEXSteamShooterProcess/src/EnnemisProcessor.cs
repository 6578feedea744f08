/*
 * Runs the enemy side of a shooter level as a drawable game component. It spawns enemies, bosses
 * and missiles wave by wave, moves and removes them each frame, and draws them. SetVaguesEnnemis
 * must be called before play: it resets the enemy and missile lists, orders the waves and sets the
 * current wave to 1. Each Update spawns from the current wave's groups, moves to the next wave
 * once the field is clear, then updates enemies, missiles and the weapons of removed enemies,
 * whose shots live on in ArmesOrphelines. GetEnnemi, GetBoss, GetMissile, GetActionScript and
 * GetArme build each spawned object from its template.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ALRIMEX.Library.Base;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.Input;
using ALRIMEX.Library.IA;
using ALRIMEX.Library.IA.GenerateursParticules;
using ALRIMEX.Library.IA.Actions;
using ALRIMEX.Library.IA.Behaviors;
using ALRIMEX.Library.IA.Triggers;
using ALRIMEX.SteamShooter.Objets;
using ALRIMEX.Library.GamePlay;
using ALRIMEX.Library.GamePlay.Templates;
using ALRIMEX.Library.GamePlay.GameElements;
using ALRIMEX.Library.IA.Collisions;
using ALRIMEX.SteamShooter.Objets.Ennemis;

namespace ALRIMEX.SteamShooter.Process
{
    /// <summary>
    /// Ennemis, Missiles and ArmesOrphelines are the three lists this component owns. Draw and the
    /// query methods only read them, while removals from them happen during Update.
    /// SetVaguesEnnemis replaces the first two lists with new empty ones, so any reference an
    /// outside caller kept to the old lists stops seeing new spawns.
    /// </summary>
    public class EnnemisProcessor : DrawableGameElementComponent
    {

        #region Properties

        public override string DrawingParametersName => "Transparent";
        /// <summary>
        /// The ordered sequence is a deferred OrderBy over the list passed to SetVaguesEnnemis, so
        /// every Count() or Where() sorts that list again. The wave objects themselves are shared,
        /// so groups removed from a wave in GenereEnnemis stay removed on the next enumeration.
        /// </summary>
        public IOrderedEnumerable<VagueEnnemis> VaguesEnnemis { get; set; }
        /// <summary>
        /// Regular enemies and bosses share this list. Type tests on each entry (EnnemiBoss,
        /// MadProfessor, EnnemiRobotInvisible) decide how Update treats it. GetEnnemisCiblable,
        /// GetArmes and GetBosses also scan it.
        /// </summary>
        public List<Ennemi> Ennemis { get; set; }
        /// <summary>
        /// The constructor does not create this list; SetVaguesEnnemis is the only place in this
        /// class that does. Update and IsEnnemisLeft test it for null before use.
        /// </summary>
        public List<ObjetPercutableMissile> Missiles { get; set; }
        protected int IndexTemplateEnCours { get; set; }
        /// <summary>
        /// Starts at 1 after SetVaguesEnnemis and only grows, one step per cleared wave, up to
        /// NumeroVagueMax + 1. That last value means every wave number has been passed, and
        /// GenereEnnemis stops incrementing there.
        /// </summary>
        public int NumeroVagueCourante { get; set; }
        protected int NumeroVagueMax { get; set; }
        /// <summary>
        /// Receives the weapons of enemies removed by RemoveEnnemi. Update keeps updating and Draw
        /// keeps drawing each one until its particle list is empty, so shots already in flight do
        /// not vanish together with the enemy that fired them.
        /// </summary>
        public List<Arme> ArmesOrphelines { get; set; }

        /// <summary>
        /// Reports whether the level still has enemy activity. It is true while any enemy or
        /// missile exists, or while the current wave number is at most the highest one. Example
        /// with waves 1 to 3: it stays true until NumeroVagueCourante reaches 4. After that, with
        /// both lists empty, it falls through to the lookup of an active wave numbered 4, finds
        /// none and returns false. With an empty wave list, NumeroVagueMax is 0 against a current
        /// value of 1, so it returns false as soon as both lists are empty.
        /// </summary>
        public bool IsEnnemisLeft
        {
            get 
            {
                if ((Ennemis != null && Ennemis.Count > 0)
                    || ( Missiles != null && Missiles.Count > 0 )
                    || NumeroVagueCourante <= NumeroVagueMax)
                {
                    return true;
                }
                if (VaguesEnnemis != null && VaguesEnnemis.Count() > 0)
                {
                    VagueEnnemis vague = VaguesEnnemis.Where(v => v.Active && v.Numero == NumeroVagueCourante).FirstOrDefault();
                    return vague != null;
                }
                return false;
            }
        }
        /// <summary>
        /// Update counts this down by each frame's elapsed time while it is above zero, so it
        /// settles at or slightly below zero and stays there until IsMultiHomingPossible reads it.
        /// </summary>
        protected TimeSpan TempsAvantMultiPossible { get; set; }
        /// <summary>
        /// Reading this property has a side effect. When the countdown has run out, it returns true
        /// and restarts the countdown at 10 seconds, so it yields at most one true per 10 seconds
        /// of game time. Any read that does not act on the result wastes that window. GetArme reads
        /// it only after drawing MultiMissile, because the &amp;&amp; short-circuits first.
        /// </summary>
        protected bool IsMultiHomingPossible
        {
            get
            {
                if (TempsAvantMultiPossible <= TimeSpan.Zero)
                {
                    TempsAvantMultiPossible = TimeSpan.FromSeconds(10);
                    return true;
                }
                return false;
            }
        }

        #endregion //Properties

        #region Constructeur

        /// <summary>
        /// Only Ennemis and ArmesOrphelines are created here. Missiles, VaguesEnnemis and both wave
        /// counters keep their defaults until SetVaguesEnnemis runs.
        /// </summary>
        public EnnemisProcessor(NNGame game)
            : base(game)
        {
            Ennemis = new List<Ennemi> ();
            ArmesOrphelines = new List<Arme>();
        }
        
        #endregion //Constructeurs

        #region Méthodes

        #region Méthodes XNA

        /// <summary>
        /// Nothing is loaded up front. Every sprite sheet and texture is fetched through
        /// ContentManager.Get at the moment an enemy, boss, missile or weapon is built.
        /// </summary>
        protected override void LoadContent()
        {
        }
        
        /// <summary>
        /// Submission order is enemies, then missiles, then orphan weapons. Later groups therefore
        /// reach the sprite batch after earlier ones. The missile loop sits inside the Ennemis null
        /// check.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (Ennemis != null)
            {
                foreach (Ennemi ennemi in Ennemis)
                {
                    ennemi.Draw(spriteBatch);
                }
                foreach (ObjetPercutableMissile missile in Missiles)
                {
                    missile.Draw(spriteBatch);
                }
            }
            if (ArmesOrphelines != null)
            {
                foreach (Arme arme in ArmesOrphelines)
                {
                    arme.Draw(spriteBatch);
                }
            }
        }
        
        /// <summary>
        /// Each enabled frame runs in this order: spawn from the current wave, fetch the player,
        /// tick the multi-homing countdown, remove dead enemies that are off screen and finished
        /// bosses, update the remaining enemies over a copy of the list, then update missiles and
        /// orphan weapons.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (Enabled)
            {
                // Spawning runs before removal and updating. An enemy created in this frame is
                // therefore updated in the same frame, and the wave-advance check sees the lists
                // as they stood at the end of the previous frame.
                GenereEnnemis(gameTime);

                // The player is found by component name on every frame. The evasion code and
                // UpdatePositionRelativeJoueur below both need it.
                Joueur joueur = ((JoueurProcessor)Game.GameComponentManager.GetComponent("JoueurProcessor")).Joueur;

                if (TempsAvantMultiPossible > TimeSpan.Zero)
                {
                    TempsAvantMultiPossible -= gameTime.ElapsedGameTime;
                }

                if (Ennemis != null && Ennemis.Count > 0)
                {
                    // Index loop rather than foreach, because it removes entries as it goes. After
                    // each removal, i-- makes the element that shifted into slot i get checked
                    // too.
                    for (int i = 0; i < Ennemis.Count; i++)
                    {
                        //On vire si pas dans l'écran avec un peu de marge
                        if (!(Ennemis[i] is MadProfessor) && Ennemis[i].Vie <= 0 
                            && ( Ennemis[i].PositionCentre.X < -Ennemis[i].ElementGraphique.Texture.TaileSprite.X
                            || Ennemis[i].PositionCentre.X > Global.ScreenWidth + Ennemis[i].ElementGraphique.Texture.TaileSprite.X
                            || Ennemis[i].PositionCentre.Y < -Ennemis[i].ElementGraphique.Texture.TaileSprite.Y - 400
                            || Ennemis[i].PositionCentre.Y > Global.ScreenHeight + Ennemis[i].ElementGraphique.Texture.TaileSprite.Y))
                        {
                            // RemoveEnnemi also hands the enemy's weapons to ArmesOrphelines, so
                            // their shots outlive it.
                            RemoveEnnemi(Ennemis[i]);
                            i--;
                            continue;
                        }
                        // A boss whose turrets are all dead and that is no longer running an
                        // action is dropped with RemoveAt. This path does not go through
                        // RemoveEnnemi, so the boss's weapons are not moved to ArmesOrphelines.
                        if (Ennemis[i] is EnnemiBoss)
                        {
                            EnnemiBoss boss = Ennemis[i] as EnnemiBoss;
                            if (!boss.IsTourellesAlive && ! boss.IsInAction)
                            {
                                Ennemis.RemoveAt(i);
                                i--;
                            }
                        }
                    }

                    // The catch is empty, so any exception thrown while updating ends the enemy
                    // pass for this frame only. The loop runs over a copy, since GenereEnnemis(groupe)
                    // can add a boss support to Ennemis during it.
                    try
                    {
                        foreach (Ennemi ennemi in Ennemis.ToList())
                        {
                            // Runs for dead enemies as well, so a killed enemy keeps moving until
                            // the removal rule above takes it off screen.
                            ennemi.Update(gameTime);
                            ennemi.UpdatePositionRelativeJoueur(joueur);

                            // Evasion only applies to living enemies with PeutEviterTir set. It
                            // relies on the "EviteTir" action, which GetActionScript adds for
                            // exactly those enemies; an enemy with the flag but without that
                            // action would throw on the lookup.
                            if ( ennemi.PeutEviterTir && ennemi.Vie>0)//Gestion Action d'évitement
                            {
                                // The evasion list keeps only player shots from both weapons whose
                                // damage type differs from this enemy's shield type. Shots of the
                                // shield's type are not dodged. Every particle is cast to Munition
                                // to read its type.
                                List<Element2D> listeTirs = new List<Element2D>();

                                if (joueur.Arme1.Particules != null && joueur.Arme1.Particules.Count > 0)
                                {
                                    foreach (Particule tir in joueur.Arme1.Particules)
                                    {
                                        if ( (tir as Munition).TypeDegat != ennemi.TypeBouclier )
                                        {
                                            listeTirs.Add(tir);
                                        }
                                    }
                                }
                                if (joueur.Arme2.Particules != null && joueur.Arme2.Particules.Count > 0 )
                                {
                                    foreach (Particule tir in joueur.Arme2.Particules)
                                    {
                                        if ( (tir as Munition).TypeDegat != ennemi.TypeBouclier )
                                        {
                                            listeTirs.Add(tir);
                                        }
                                    }
                                }

                                // listeTirs is never null at this point, so only the Count test
                                // matters. With no qualifying shots, the action keeps whatever
                                // target it already had.
                                if (listeTirs != null && listeTirs.Count > 0 )
                                {
                                    // The action is asked for its current target distance before
                                    // each shot. A shot becomes the new target when no distance is
                                    // known, or when it is nearer than that distance. Example:
                                    // reported distance 150, shots at 300 and 90. The shot at 300
                                    // is skipped and the shot at 90 is set as target.
                                    MovingActionFuiteElement action = (MovingActionFuiteElement)ennemi.Actions["EviteTir"];
                                    foreach (Element2D tir in listeTirs)
                                    {
                                        float? distanceCible = action.GetDistanceCible();
                                        if (distanceCible != null 
                                            && !(Vector2.Distance ( tir.PositionCentre, ennemi.PositionCentre ) < distanceCible))
                                        {
                                            continue;
                                        }
                                        action.SetCible(tir);
                                    }
                                }
                                (ennemi.Actions["EviteTir"].Triggers[0] as TriggerPositionElement).SetCibles(listeTirs);
                            }
                            //Apparition disparition des Ninjas
                            if (ennemi is EnnemiRobotInvisible
                                && ((ennemi.ElementGraphique.Couleur.A == 0) || (ennemi.ElementGraphique.Couleur.A == 255))
                                && Random.Next(120) == 0)
                            {
                                (ennemi as EnnemiRobotInvisible).SetEtatDisparition(ennemi.ElementGraphique.Couleur.A == 0);
                            }
                            //Tourelles de boss
                            if (ennemi is EnnemiBoss)
                            {
                                // When no turret is left alive and the boss is not already in
                                // "ActionMort", every entry of Ennemis, the boss included, gets
                                // Vie 0. The death action then starts, and the success counter
                                // named after the boss goes up by 1. Zeroed regular enemies then
                                // fall under the removal rule once they leave the screen.
                                EnnemiBoss boss = ennemi as EnnemiBoss;
                                if (!boss.IsTourellesAlive)
                                {
                                    if (boss.ActionCourante != "ActionMort")
                                    {
                                        // This loops over the live Ennemis list, not the copy
                                        // being enumerated, and only writes Vie, so no entry is
                                        // added or removed.
                                        foreach (Ennemi ennemiKill in Ennemis)
                                        {
                                            ennemiKill.Vie = 0;
                                        }
                                        boss.ActionMort();

                                        Game.GetService<SuccessProcessor>().UpdateSuccessInteger(boss.Nom, 1);
                                    }
                                }
                                else
                                { 
                                    //Génère les éventuels soutiens de ce boss
                                    if (boss.Soutiens != null && boss.Soutiens.Count > 0)
                                    {
                                        // Support groups are spawned from inside the enemy loop,
                                        // which runs over a copy of Ennemis.
                                        foreach (GroupeSoutiensBoss groupeSoutiens in boss.Soutiens.Values)
                                        {
                                            // Only active support groups spawn.
                                            // GenereEnnemis(groupe) tests IsNextEnnemiReady
                                            // itself, so calling it on every frame spawns at the
                                            // group's own pace. These groups are not passed
                                            // through GroupeEnnemis.Update here, unlike wave
                                            // groups.
                                            if (groupeSoutiens.IsActive)
                                            {
                                                foreach (GroupeEnnemis groupe in groupeSoutiens.GroupesEnnemis)
                                                {
                                                    GenereEnnemis(groupe);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }


                // A missile is dropped when it is inactive or when its centre lies more than two
                // sprite widths outside any edge; the width is used for the vertical margin as
                // well. Example: width 96 on 1280x720 gives X > 1472, X < -192, Y > 912 or Y <
                // -192. Only missiles that stay in the list are updated.
                if (Missiles != null && Missiles.Count > 0)
                {
                    for (int i = 0; i < Missiles.Count; i++)
                    {
                        if (!Missiles[i].IsActive || Missiles[i].PositionCentre.X > Global.ScreenWidth + Missiles[i].ElementGraphique.Texture.TaileSprite.X * 2
                            || Missiles[i].PositionCentre.X < -Missiles[i].ElementGraphique.Texture.TaileSprite.X * 2
                            || Missiles[i].PositionCentre.Y > Global.ScreenHeight + Missiles[i].ElementGraphique.Texture.TaileSprite.X * 2
                            || Missiles[i].PositionCentre.Y < -Missiles[i].ElementGraphique.Texture.TaileSprite.X * 2)
                        {
                            Missiles[i].IsActive = false;
                            Missiles.RemoveAt(i);
                            i--;
                            continue;
                        }
                        Missiles[i].Update(gameTime);
                    }
                }

                // A weapon whose particle list is null or empty has nothing left in flight and is
                // dropped. Any other weapon is updated so its shots keep moving. Remove by value
                // followed by i-- keeps the index on the next weapon.
                if (ArmesOrphelines != null && ArmesOrphelines.Count > 0)
                {
                    for (int i = 0; i < ArmesOrphelines.Count; i++)
                    {
                        Arme arme = ArmesOrphelines[i];
                        if (arme.Particules == null || arme.Particules.Count == 0)
                        {
                            ArmesOrphelines.Remove(arme);
                            i--;
                            continue;
                        }
                        arme.Update(gameTime);
                    }
                }
            }
            // Runs whether or not the component is enabled, so the base class sees every frame.
            base.Update(gameTime);
        }

        #endregion
        
        #region Méthodes InputManager

        /// <summary>
        /// These three input overrides are empty. This component does not react to input commands;
        /// enemies respond to the player only through the work done in Update.
        /// </summary>
        protected override void InputManager_InputCommandDown(object sender, InputCommandEventArgs e)
        {
        }

        protected override void InputManager_InputCommandUp(object sender, InputCommandEventArgs e)
        {
        }

        protected override void InputManager_VectorCommand(object sender, VectorCommandEventArgs e)
        {
        }

        #endregion //Méthodes InputManager
        
        #region Méthodes Publiques

        /// <summary>
        /// Starts a new set of waves. It replaces Ennemis and Missiles with new empty lists but
        /// keeps ArmesOrphelines, so weapons orphaned earlier still finish their shots. Example:
        /// waves numbered 1, 2 and 5 give NumeroVagueMax 5 and a current wave of 1. For numbers 3
        /// and 4, GenereEnnemis finds no wave and moves straight on once the field is clear.
        /// </summary>
        public void SetVaguesEnnemis(List<VagueEnnemis> vaguesEnnemis)
        {
            Ennemis = new List<Ennemi>();
            Missiles = new List<ObjetPercutableMissile>();
            VaguesEnnemis = vaguesEnnemis.OrderBy(v => v.Numero);

            if (vaguesEnnemis == null || vaguesEnnemis.Count == 0)
            {
                NumeroVagueMax = 0;
            }
            else
            {
                NumeroVagueMax = vaguesEnnemis.Max(v => v.Numero);
            }
            NumeroVagueCourante = 1;
        }

        #endregion

        #region Méthodes Protected

        /// <summary>
        /// Spawns for the current wave, or moves to the next wave. It takes the first active wave
        /// whose Numero equals NumeroVagueCourante. If that wave's groups still have cycles left,
        /// it spawns from them and returns. Otherwise, or when no such wave exists, it checks
        /// whether the field is clear and, if so, increments the wave number.
        /// </summary>
        protected void GenereEnnemis(GameTime gameTime)
        {
            if (VaguesEnnemis != null && VaguesEnnemis.Count() > 0)
            {
                VagueEnnemis vague = VaguesEnnemis.Where(v => v.Active && v.Numero == NumeroVagueCourante).FirstOrDefault();
                if (vague != null && vague.GroupesEnnemis != null && vague.GroupesEnnemis.Count > 0)
                {
                    // While the cycle counts of the groups add up to more than zero, the wave is
                    // still spawning. Each group is updated, asked to spawn, then removed from the
                    // wave once its own count is zero or less. The return keeps the advance check
                    // below from running in the same call.
                    if (vague.GroupesEnnemis.Sum(g => g.NombreCycleEnnemis) > 0)
                    {
                        for (int i = 0; i < vague.GroupesEnnemis.Count; i++)
                        {
                            GroupeEnnemis groupeEnnemis = vague.GroupesEnnemis[i];
                            groupeEnnemis.Update(gameTime);
                            GenereEnnemis(groupeEnnemis);
                            if (groupeEnnemis.NombreCycleEnnemis <= 0)
                            {
                                // This edits the wave object itself. A wave played through ends
                                // with an empty GroupesEnnemis, so passing the same wave objects
                                // to SetVaguesEnnemis again spawns nothing from them.
                                vague.GroupesEnnemis.Remove(groupeEnnemis);
                                i--;
                            }
                        }
                        return;
                    }
                }

                // Si c'est le dernier ennemi d'une wave, on engendre la suivante
                if (Ennemis == null || Ennemis.Count == 0 || Ennemis.Sum(e=> e.Vie) <= 0)
                {
                    if (Missiles == null || Missiles.Count == 0)
                    {
                        if (NumeroVagueCourante <= NumeroVagueMax)
                        {
                            NumeroVagueCourante++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A group spawns either regular enemies or a boss, never both. Missiles are checked
        /// separately and can spawn in the same call. Only the boss branch decrements
        /// NombreCycleEnnemis here; for enemies and missiles the count is left to EnnemiGenerated.
        /// </summary>
        protected void GenereEnnemis(GroupeEnnemis groupeEnnemis)
        {
            // Regular enemy branch. GetIndexTemplate picks the template, and GetPositionDepart
            // uses this component's Random for the start point. The group is told about the new
            // enemy through EnnemiGenerated before the enemy joins Ennemis.
            if (groupeEnnemis.TemplatesEnnemi != null)
            {
                if (groupeEnnemis.IsNextEnnemiReady)
                {
                    //Récup Ennemi
                    int indexTemplate  = groupeEnnemis.GetIndexTemplate();
                    Ennemi ennemi = GetEnnemi(groupeEnnemis.GetPositionDepart(Random), groupeEnnemis.TemplatesEnnemi[indexTemplate]);

                    groupeEnnemis.EnnemiGenerated(ennemi);

                    Ennemis.Add(ennemi);
                }
            }
            else if (groupeEnnemis.TemplatesBoss != null && groupeEnnemis.TemplatesBoss.Count > 0 && groupeEnnemis.IsNextEnnemiReady)
            {
                // A boss group always uses the first boss template. The others in TemplatesBoss
                // are never read here.
                Ennemi boss =  GetBoss(groupeEnnemis.GetPositionDepart(Random), groupeEnnemis.TemplatesBoss[0]);
                Ennemis.Add(boss);
                groupeEnnemis.NombreCycleEnnemis--;
            }
            // The missile check runs after either branch above, with IsNextEnnemiReady tested
            // again. Its index comes from a new GetIndexTemplate call and is used on
            // TemplatesMissile, not on the enemy templates.
            if (groupeEnnemis.TemplatesMissile != null && groupeEnnemis.TemplatesMissile.Count > 0 && groupeEnnemis.IsNextEnnemiReady)
            {
                int indexTemplate = groupeEnnemis.GetIndexTemplate();
                ObjetPercutableMissile missile = GetMissile(groupeEnnemis.GetPositionDepart(Random), groupeEnnemis.TemplatesMissile[indexTemplate]);

                Missiles.Add(missile);

                groupeEnnemis.EnnemiGenerated(missile);
            }
        }

        /// <summary>
        /// Builds a rocket. Its sprite and damage type follow the template, and when the template
        /// type is neither Energie nor Balle, they are picked at random together. It flies in a
        /// straight line away from the screen edge it started past.
        /// </summary>
        private ObjetPercutableMissile GetMissile( Vector2 position, TemplateMissile templateMissile )
        {
            // An Energie template takes the second rocket sheet and a Balle template the first.
            // Any other value leaves typeTir set, and that drawn value later fixes the damage type
            // too, so sprite and damage always agree.
            Texture2DSprites sprite = null;
            int? typeTir = null;
            if (templateMissile.TypeDegat == TypeDegat.Energie)
            {
                sprite = ContentManager.Get<Texture2DSprites>("ObjetRocket02");
            }
            else if (templateMissile.TypeDegat == TypeDegat.Balle)
            {
                sprite = ContentManager.Get<Texture2DSprites>("ObjetRocket01");
            }
            else
            {
                // Random.Next(0, 2) gives 0 or 1; 1 means Balle and 0 means Energie, both for the
                // sprite and for the damage below.
                typeTir = Random.Next(0, 2);

                if (typeTir == 1)
                {
                    sprite = ContentManager.Get<Texture2DSprites>("ObjetRocket01");
                }
                else
                {
                    sprite = ContentManager.Get<Texture2DSprites>("ObjetRocket02");
                }
            }

            ObjetPercutableMissile missile = new ObjetPercutableMissile( sprite );

            // Missiles get a fixed 900 as the second movement value, where enemies use multiples
            // of Global.VitesseBaseEnnemis in the same position.
            missile.SetPotentielMouvement(null, 900, null);
            // The level comes straight from the template. Only the damage type depends on the
            // random draw.
            missile.Niveau = templateMissile.NiveauArme;
            if (typeTir !=null)
            {
                missile.TypeDegat = typeTir == 1 ? TypeDegat.Balle : TypeDegat.Energie;
            }
            else
            {
                missile.TypeDegat = templateMissile.TypeDegat;
            }
            // The hitbox is two circles of radius 12 whose centres share Y = 48 and sit at X = 28
            // and X = 55. Both are passed false, the same flag the weapon particle shapes use,
            // while enemy shapes pass true.
            missile.AddOrUpdateCollisionShape("1", new CollisionCircle(new Vector2(28, 48), 12,false));
            missile.AddOrUpdateCollisionShape("2", new CollisionCircle(new Vector2(55, 48), 12,false));

            // Margins are a fortieth of the screen size, using integer division. Example: 1280x720
            // gives margeLargeur 32 and margeHauteur 18.
            int margeHauteur = Global.ScreenHeight / 40;
            int margeLargeur = Global.ScreenWidth / 40;
            // A start beyond the left or right edge keeps its X and gets a random Y. A start
            // beyond the top or bottom keeps its Y and gets a random X. A start inside the screen
            // is used as is. Example: height 720, margin 18, sprite height 96 gives
            // Random.Next(18, 606), so Y runs from 18 to 605. A screen too small for the sprite
            // plus both margins would make Random.Next throw.
            if (position.X > Global.ScreenWidth || position.X < 0)
            {
                int posY = Random.Next(margeHauteur, Global.ScreenHeight - (int)sprite.TaileSprite.Y - margeHauteur);
                missile.SetPosition(new Vector2(position.X, posY));
            }
            else if (position.Y > Global.ScreenHeight || position.Y < 0)
            {
                int posX = Random.Next(margeLargeur, Global.ScreenWidth - (int)sprite.TaileSprite.X - margeLargeur);
                missile.SetPosition(new Vector2(posX, position.Y));
            }
            else
            {
                missile.SetPosition(position);
            }

            // The direction points away from the edge the start lies beyond. X is tested before Y,
            // so a start beyond a corner flies horizontally. A start inside the screen keeps
            // Vector2.Zero.
            Vector2 direction = Vector2.Zero;
            if (position.X > Global.ScreenWidth)
            {
                direction = new Vector2(-1, 0);
            }
            else if (position.X < 0)
            {
                direction = new Vector2(1, 0);
            }
            else if (position.Y > Global.ScreenHeight)
            {
                direction = new Vector2(0, -1);
            }
            else if (position.Y < 0)
            {
                direction = new Vector2(0, 1);
            }


            // The default action is the only action this missile gets. It moves the missile along
            // the direction computed above, using the missile's own MovingBehavior.
            missile.Actions.Add("Default", new MovingActionDirection(direction, missile.MovingBehavior));

            return missile;
        }

        /// <summary>
        /// Builds one enemy from its template in fixed order: type-specific health, speed and
        /// hitbox, optional health override, shield type, position, weapon, movement script,
        /// jetpack, then sprite parts. The order matters: the script needs the final position and
        /// the PeutEviterTir flag, and the sprite parts need the shield and weapon types.
        /// </summary>
        protected Ennemi GetEnnemi( Vector2 position, TemplateEnnemi templateEnnemi )
        {
            // The main sprite sheet is named after the type with "-1". Robots also load a "-2"
            // sheet for their arm further down.
            Texture2DSprites sprite = ContentManager.Get<Texture2DSprites>(templateEnnemi.Type + "-1");
            Joueur joueur = ((JoueurProcessor)Game.GameComponentManager.GetComponent("JoueurProcessor")).Joueur;

            // These defaults hold for most robots. Each droid case sets its own jetpack sheet, and
            // Robot02 and Robot03 choose other jetpack sprite names.
            string nomSpriteCourant = "Normal";
            string nomJetPack = "JetPackRobots";

            Ennemi ennemi = null;
            // Each type scales the base health and speed by its own factor. Example with
            // Global.VieBaseEnnemis = 10: Droid01 gets 11, Droid02 gets 5, Robot02 gets 9, Robot03
            // gets 15 and Robot06 gets 32. Math.Round sends halves to the even neighbour, so 2.5
            // becomes 2. An unknown type throws before any further setup.
            switch (templateEnnemi.Type)
            {
                case "Droid01": 
                    ennemi = new EnnemiDroid01(sprite, ContentManager.Get<Texture2D>("BarreDeVie"), (int)Math.Round(Global.VieBaseEnnemis * 1.1f));
                    ennemi.SetPotentielMouvement(null, Global.VitesseBaseEnnemis * 1.2f, null);
                    nomJetPack = "JetPackDroid01";
                    ennemi.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(60.0f, 55), 27, true));

                    break;
                case "Droid02":
                    ennemi = new EnnemiDroid02(sprite, ContentManager.Get<Texture2D>("BarreDeVie"), (int)Math.Round(Global.VieBaseEnnemis * 0.5f));
                    ennemi.SetPotentielMouvement(null, Global.VitesseBaseEnnemis * 1.5f, null);
                    nomJetPack = "JetPackDroid02";
                    ennemi.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(59.0f, 59), 20, true));

                    break;
                case "Droid03":
                    ennemi = new EnnemiDroid03(sprite, ContentManager.Get<Texture2D>("BarreDeVie"), Global.VieBaseEnnemis);
                    ennemi.SetPotentielMouvement(null, Global.VitesseBaseEnnemis * 0.8f, null);
                    nomJetPack = "JetPackDroid03";
                    ennemi.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(60.0f, 60), 21, true));

                    break;
                case "Droid04": 
                    ennemi = new EnnemiDroid04(sprite, ContentManager.Get<Texture2D>("BarreDeVie"), Global.VieBaseEnnemis);
                    ennemi.SetPotentielMouvement(null, Global.VitesseBaseEnnemis * 0.8f, null);
                    nomJetPack = "JetPackDroid04";
                    ennemi.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(59.0f, 59), 25, true));

                    break;
                case "Robot01": 
                    ennemi = new EnnemiRobot(sprite, ContentManager.Get<Texture2D>("BarreDeVie"), Global.VieBaseEnnemis );
                    ennemi.SetPotentielMouvement(200, Global.VitesseBaseEnnemis, 180);
                    ennemi.AddOrUpdateCollisionShape("Tete", new CollisionCircle(new Vector2(47.0f, 37.0f), 18, true));
                    ennemi.AddOrUpdateCollisionShape("Corps", new CollisionCircle(new Vector2(78.0f, 60.0f), 20, true));

                    break;
                case "Robot02": 
                    ennemi = new EnnemiRobot(sprite, ContentManager.Get<Texture2D>("BarreDeVie"), (int)Math.Round(Global.VieBaseEnnemis * 0.9f));
                    ennemi.SetPotentielMouvement(200, Global.VitesseBaseEnnemis * 1.3f, 180);
                    nomSpriteCourant = "Double";
                    ennemi.AddOrUpdateCollisionShape("Tete", new CollisionCircle(new Vector2(53.0f, 35.0f), 18, true));
                    ennemi.AddOrUpdateCollisionShape("Corps", new CollisionCircle(new Vector2(81.0f, 59.0f), 21, true));

                    break;
                case "Robot03": 
                    ennemi = new EnnemiRobot(sprite, ContentManager.Get<Texture2D>("BarreDeVie"), (int)Math.Round(Global.VieBaseEnnemis * 1.5f));
                    ennemi.SetPotentielMouvement(200, Global.VitesseBaseEnnemis * 0.7f, 180);
                    nomSpriteCourant = "Gros";
                    ennemi.AddOrUpdateCollisionShape("Tete", new CollisionCircle(new Vector2(50.0f, 41.0f), 20, true));
                    ennemi.AddOrUpdateCollisionShape("Corps", new CollisionCircle(new Vector2(86.0f, 68.0f), 26, true));

                    break;
                case "Robot04": 
                    ennemi = new EnnemiRobotInvisible(sprite, ContentManager.Get<Texture2D>("BarreDeVie"), (int)Math.Round(Global.VieBaseEnnemis * 1.2f));
                    ennemi.SetPotentielMouvement(200, Global.VitesseBaseEnnemis, 180);
                    ennemi.AddOrUpdateCollisionShape("Tete", new CollisionCircle(new Vector2(48.0f, 38.0f), 19, true));
                    ennemi.AddOrUpdateCollisionShape("Corps", new CollisionCircle(new Vector2(80.0f, 60.0f), 19, true));

                    break;
                case "Robot05": 
                    ennemi = new EnnemiRobot(sprite, ContentManager.Get<Texture2D>("BarreDeVie"), (int)Math.Round(Global.VieBaseEnnemis * 1.2f));
                    ennemi.SetPotentielMouvement(200, Global.VitesseBaseEnnemis * 1.5f, 180);
                    ennemi.AddOrUpdateCollisionShape("Tete", new CollisionCircle(new Vector2(48.0f, 39.0f), 21, true));
                    ennemi.AddOrUpdateCollisionShape("Corps", new CollisionCircle(new Vector2(79.0f, 64.0f), 19, true));

                    break;
                case "Robot06": 
                    ennemi = new EnnemiRobot(sprite, ContentManager.Get<Texture2D>("BarreDeVie"), (int)Math.Round(Global.VieBaseEnnemis * 3.2f));
                    ennemi.SetPotentielMouvement(200, Global.VitesseBaseEnnemis * 1.4f, 180);
                    ennemi.AddOrUpdateCollisionShape("Tete", new CollisionCircle(new Vector2(47.0f, 38.0f), 18, true));
                    ennemi.AddOrUpdateCollisionShape("Corps", new CollisionCircle(new Vector2(78.0f, 59.0f), 18, true));

                    break;
                default: throw new Exception("Type d'ennemi non géré");
            }

            // The override sets both current and maximum health, so the health bar starts full at
            // the template's value instead of the type's scaled default.
            if (templateEnnemi.OverrideVie)
            {
                ennemi.Vie = templateEnnemi.Vie;
                ennemi.ElementVie.VieMax= templateEnnemi.Vie;
            }
            //Choix du type de bouclier
            ennemi.TypeBouclier = templateEnnemi.TypeBouclier == TypeDegat.Random
                ? (TypeDegat)Random.Next(1, 3) : templateEnnemi.TypeBouclier;

            // Droid03 and Droid04 ignore the group's start position. They always appear at Y 600,
            // at X -100 when the script's enum name contains "Reverse" and at X 1300 otherwise.
            if (templateEnnemi.Type == "Droid03" || templateEnnemi.Type == "Droid04")
            {
                ennemi.SetPosition(new Vector2((templateEnnemi.MovingScript.ToString().Contains("Reverse") ? -100 : 1300), 600), 0.75f);
            }
            else
            {
                ennemi.SetPosition(position, 0.75f);
            }
            // Every enemy starts facing left, whatever side it enters from.
            ennemi.Direction= new Vector2(-1, 0);


            //Choix des armes de l'ennemi
            ennemi.PeutEviterTir = templateEnnemi.PeutEviterTir;
            // Each enemy gets one weapon from GetArme. A weapon with NiveauGuidage above zero has
            // its particle properties cast to the targeting type and aimed at the player.
            ennemi.SetArmes(GetArme(templateEnnemi.TypeArme, templateEnnemi.TypeDegat,templateEnnemi.NiveauArme));
            foreach (Arme arme in ennemi.GetComposants<Arme>().Values)
            {
                if (arme.NiveauGuidage > 0)
                {
                    ((ProprietesParticuleCibleElement2D)arme.ProprietesParticules).Cible = joueur;
                }
            }

            // GetActionScript runs before the "Script" entry is added, so an evading enemy
            // receives "EviteTir" first. It reads PositionCentre for several scripts, and the
            // Diagonale script moves the enemy, so it must come after the SetPosition calls above.
            ennemi.Actions.Add("Script", GetActionScript(templateEnnemi.MovingScript,ennemi));

            //Jetpack des robots
            Element2DGraphique reacteur = new Element2DGraphique(ContentManager.Get<Texture2DSprites>(nomJetPack));
            reacteur.SetSpriteCourant(nomSpriteCourant);
            ennemi.ElementGraphique.AddOrUpdateComposant("Reacteur", reacteur, null, 0.001f);

            // Robot sprite names are built from enum names. Body and arm use the shield type
            // followed by "Droit". The weapon joins the first weapon's damage type, the shield
            // type and "Droit": a Balle weapon on an Energie shield selects "BalleEnergieDroit".
            // Each of the three parts gets a different last value when it is attached.
            if (ennemi is EnnemiRobot)
            {
                EnnemiRobot robot = ((EnnemiRobot)ennemi);

                robot.ElementGraphique.SetSpriteCourant(robot.TypeBouclier + "Droit");

                Element2DGraphique arme = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("ArmesRobots01"));
                arme.SetSpriteCourant(robot.Armes[0].TypeDegat + robot.TypeBouclier.ToString() + "Droit");
                robot.ElementGraphique.AddOrUpdateComposant("Arme", arme, null, -0.001f);

                Element2DGraphique bras = new Element2DGraphique(ContentManager.Get<Texture2DSprites>( templateEnnemi.Type + "-2"));
                bras.SetSpriteCourant(robot.TypeBouclier + "Droit");
                robot.ElementGraphique.AddOrUpdateComposant("Bras", bras, null, -0.002f);
            }
            else
            {
                // Droids have one sprite per shield type, named by the shield type alone.
                ennemi.ElementGraphique.SetSpriteCourant(ennemi.TypeBouclier.ToString());
 
            }

            // Each enemy's Tir event goes to Ennemi_Tir, which plays the firing sound.
            ennemi.Tir += Ennemi_Tir;

            return ennemi;
        }

        /// <summary>
        /// Builds a boss from its template. Each type gets its own constructor arguments and
        /// movement values. The boss is then placed and faced left, its homing turrets are aimed at
        /// the player, and its actions are initialised from the title-safe area. The turret loop
        /// and InitialiseActions run after SetPosition, so they see the boss at its final position.
        /// </summary>
        protected EnnemiBoss GetBoss(Vector2 position, TemplateBoss templateBoss)
        {
            Texture2DSprites sprite = ContentManager.Get<Texture2DSprites>(templateBoss.Type + "");
            Joueur joueur = ((JoueurProcessor)Game.GameComponentManager.GetComponent("JoueurProcessor")).Joueur;
            // No current game object is allowed here. In that case bosses fall back to
            // Difficulte.Normal, and SlidingTank uses level 4 in place of NiveauxCourant.
            Partie partie = Game.GetObjet<Partie>(false);


            // These two effect sheets are passed to every boss type except MadProfessor.
            Texture2DSprites shieldRouge = ContentManager.Get<Texture2DSprites>("FxDeadRouge");
            Texture2DSprites shieldJaune = ContentManager.Get<Texture2DSprites>("FxDeadJaune");
            EnnemiBoss boss = null;
            switch (templateBoss.Type)
            {
                case "MadProfessor":
                    boss = new MadProfessor(sprite, 
                        ContentManager.Get<Texture2DSprites>("ArmesMadProfessor01"), 
                        ContentManager.Get<Texture2DSprites>("JetPackMadProfessor"),
                        ContentManager.Get<Texture2DSprites>("Bullets01"),
                        ContentManager.Get<Texture2DSprites>("FxProfessor01"),
                        ContentManager.Get<Texture2D>("BarreDeVie"), 
                        partie == null ? Difficulte.Normal : partie.Difficulte);
                    boss.SetPotentielMouvement(null, Global.VitesseBaseEnnemis * 2, 360);
                    break;
                case "SlidingTank": //Flying generator challenger
                    boss = new SlidingTank(sprite,
                        ContentManager.Get<Texture2DSprites>("SlidingTank-2"),
                        ContentManager.Get<Texture2DSprites>("ArmesSlidingTank01"), 
                        ContentManager.Get<Texture2DSprites>("Bullets01"),
                        ContentManager.Get<Texture2D>("BarreDeVie"),
                        shieldRouge,
                        shieldJaune,
                        partie == null ? Difficulte.Normal : partie.Difficulte,
                        partie == null ? 4 : partie.NiveauxCourant );
                    boss.SetPotentielMouvement(100, Global.VitesseBaseEnnemis * 0.8f, null);
                    break;
                case "BallTank":
                    boss = new BallTank(sprite,
                        ContentManager.Get<Texture2DSprites>("ArmesBallTank01"),
                        ContentManager.Get<Texture2DSprites>("JetPackBallTank"), 
                        ContentManager.Get<Texture2DSprites>("Bullets01"),
                        ContentManager.Get<Texture2D>("BarreDeVie"),
                        shieldRouge,
                        shieldJaune,
                        partie == null ? Difficulte.Normal : partie.Difficulte );
                    boss.SetPotentielMouvement(null, Global.VitesseBaseEnnemis * 0.8f, null);
                    break;
                case "ExoSkeleton":
                    boss = new ExoSkeleton(sprite,
                        ContentManager.Get<Texture2DSprites>("ArmesExoSkeleton01"),
                        ContentManager.Get<Texture2DSprites>("FxArmesExoSkeleton01"),
                        ContentManager.Get<Texture2DSprites>("JetPackExoSkeleton"), 
                        ContentManager.Get<Texture2DSprites>("Bullets01"),
                        ContentManager.Get<Texture2D>("BarreDeVie"),
                        shieldRouge,
                        shieldJaune,
                        partie == null ? Difficulte.Normal : partie.Difficulte );
                    boss.SetPotentielMouvement(null, Global.VitesseBaseEnnemis * 0.7f, 180);
                    break;
                case "FlyingTank": //Volant (Champ de force)
                    boss = new FlyingTank(sprite,
                        ContentManager.Get<Texture2DSprites>("ArmesFlyingTank01"), 
                        ContentManager.Get<Texture2DSprites>("JetPackFlyingTank"), 
                        ContentManager.Get<Texture2DSprites>("Bullets01"),
                        ContentManager.Get<Texture2DSprites>("FlyingTankBouclier02"),
                        ContentManager.Get<Texture2D>("BarreDeVie"),
                        shieldRouge,
                        shieldJaune,
                        partie == null ? Difficulte.Normal : partie.Difficulte );

                    // The FlyingTank gets two shield objects that share one sheet and differ only
                    // in the "Jaune" or "Rouge" sprite. Both use the same four circles of radius
                    // 140 and are created with IsActive false.
                    Texture2DSprites bouclier = ContentManager.Get<Texture2DSprites>("FlyingTankBouclier01");
                    //Bouclier Jaune
                    ElementPhysique bJaune = new ElementPhysique();
                    bJaune.IsActive = false; //Pas de update
                    Element2DGraphique sJaune = new Element2DGraphique(bouclier);
                    sJaune.SetSpriteCourant("Jaune");
                    bJaune.AddOrUpdateComposant( Element2DGraphique.NomDefault, sJaune);
                    bJaune.AddOrUpdateCollisionShape("1", new CollisionCircle(new Vector2(185, 269), 140, true));
                    bJaune.AddOrUpdateCollisionShape("2", new CollisionCircle(new Vector2(393, 190), 140, true));
                    bJaune.AddOrUpdateCollisionShape("3", new CollisionCircle(new Vector2(350, 292), 140, true));
                    bJaune.AddOrUpdateCollisionShape("4", new CollisionCircle(new Vector2(526, 281), 140, true));
                    ((FlyingTank)boss).BouclierJaune = bJaune;

                    //Rouge
                    ElementPhysique bRouge = new ElementPhysique();
                    bRouge.IsActive = false; //Pas de update
                    Element2DGraphique sRouge = new Element2DGraphique(bouclier);
                    sRouge.SetSpriteCourant("Rouge");
                    bRouge.AddOrUpdateComposant( Element2DGraphique.NomDefault, sRouge);
                    bRouge.AddOrUpdateCollisionShape("1", new CollisionCircle(new Vector2(185, 269), 140, true));
                    bRouge.AddOrUpdateCollisionShape("2", new CollisionCircle(new Vector2(393, 190), 140, true));
                    bRouge.AddOrUpdateCollisionShape("3", new CollisionCircle(new Vector2(350, 292), 140, true));
                    bRouge.AddOrUpdateCollisionShape("4", new CollisionCircle(new Vector2(526, 281), 140, true));

                    ((FlyingTank)boss).BouclierRouge = bRouge;

                    boss.SetPotentielMouvement(100, Global.VitesseBaseEnnemis * 0.5f, null);

                    break;
                default: throw new Exception("Type d'ennemi non géré");
            }

            // Bosses are placed with 0.78 as the second argument, where regular enemies use 0.75.
            boss.SetPosition(position, 0.78f);
            boss.Direction = new Vector2(-1, 0);

            // Turrets are the boss's EnnemiTourelle components. Those with a homing weapon get the
            // player as their particles' target, the same way GetEnnemi handles regular weapons.
            foreach (EnnemiTourelle tourelle in boss.GetComposants<EnnemiTourelle>().Values)
            {
                if (tourelle.Arme.NiveauGuidage > 0)
                {
                    ((ProprietesParticuleCibleElement2D)tourelle.Arme.ProprietesParticules).Cible = joueur;
                }
            }
            Rectangle titleSafeArea = Game.GraphicsDevice.Viewport.TitleSafeArea;
            boss.InitialiseActions(titleSafeArea, joueur);

            return boss;
        }

        /// <summary>
        /// Builds the movement script for one enemy as a chain of actions added in order. Many
        /// cases use goto case so that a short entry path continues into a shared tail. Waypoints
        /// use posY for the upper row and ScreenHeight - posY for the lower one. When PeutEviterTir
        /// is set, it also adds the separate "EviteTir" action to the enemy.
        /// </summary>
        protected ActionScript GetActionScript(TypeMovingScript type, Ennemi ennemi)
        {
            ActionScript actionScriptGlobal = new ActionScript(true);

            Viewport viewport = Game.GraphicsDevice.Viewport;
            Rectangle titleSafeArea = viewport.TitleSafeArea;
            

            // A Random script draws an integer from 11 up to the number of enum values minus one
            // and casts it. Example: 30 enum values give a draw between 11 and 29.
            if (type == TypeMovingScript.Random)
            {
                type =(TypeMovingScript)Random.Next(11, Tools.GetEnumValues<TypeMovingScript>().Count);
            }

            Vector2 taille = ennemi.ElementGraphique.Texture.TaileSprite;
            // The start height depends on whether a health bar is shown, which this code treats as
            // Vie other than 1. Example: sprite height 120 gives 80 for Vie 1 and 102 otherwise.
            // The lower row is then ScreenHeight - 102, which is 618 on a 720-pixel screen.
            int posY = (ennemi.Vie ==1) ? (int)taille.Y / 2 + 20 : (int)taille.Y / 2 + 42; //Coordonnée de départ Y selon che barre de vie ou non

            switch (type)
            {
                #region Slaloms
                // Each waypoint step pairs a MovingActionPosition with a negated TriggerPosition
                // of radius 50 around the same point. Slalom20D, Slalom20G and Slalom27 build the
                // same steps: first (720, posY), then the whole SlalomHaut20D tail.
                case TypeMovingScript.Slalom20D:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(720, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(720, posY) , 50))}));
                    goto case TypeMovingScript.SlalomHaut20D;
                case TypeMovingScript.Slalom20G:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(720, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(720, posY) , 50))}));
                    goto case TypeMovingScript.SlalomHaut20D;
                case TypeMovingScript.Slalom27:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(720, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(720, posY) , 50))}));
                    goto case TypeMovingScript.SlalomHaut20D;
                // The chain runs lower right (1160), lower left (120), upper left, upper right,
                // then falls into Horizontal's back and forth.
                case TypeMovingScript.SlalomHaut20D:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(1160, (Global.ScreenHeight - posY)),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1160, (Global.ScreenHeight - posY)) , 50))}));

                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(120, (Global.ScreenHeight - posY)),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, (Global.ScreenHeight - posY)) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(120, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, posY) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(1160, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1160, posY) , 50))}));
                    goto case TypeMovingScript.Horizontal;
                // This is the mirror order of SlalomHaut20D: lower left, upper right, lower right,
                // upper left, then Horizontal.
                case TypeMovingScript.SlalomHaut20G:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(120, (Global.ScreenHeight - posY)),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, (Global.ScreenHeight - posY)) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(1160, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1160, posY) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(1160, (Global.ScreenHeight - posY)),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1160, (Global.ScreenHeight - posY)) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(120, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, posY) , 50))}));
                    goto case TypeMovingScript.Horizontal;
                // Left-right sweep at the Y held when the script is built. The first leg aims at X
                // 0 and is bounded by TriggerLimiteX at 40. The second leg aims at the screen
                // width and is bounded at ScreenWidth minus the sprite width.
                case TypeMovingScript.Horizontal:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(0, ennemi.PositionCentre.Y),
                                            false,
                                            null,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{new TriggerLimiteX(ennemi, 40 , null)}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(Global.ScreenWidth, ennemi.PositionCentre.Y),
                                            false,
                                            null,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{new TriggerLimiteX(ennemi, null , Global.ScreenWidth - taille.X)}));
                    break;
                case TypeMovingScript.Vertical:
                    // The vertical back and forth, like Horizontal, keeps the X taken when the
                    // script is built.
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(ennemi.PositionCentre.X, 0),
                                            false,
                                            null,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{new TriggerLimiteY(ennemi, 40 , null)}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(ennemi.PositionCentre.X, Global.ScreenHeight),
                                            false,
                                            null,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{new TriggerLimiteY(ennemi, null , Global.ScreenHeight - taille.Y)}));
                    break;
                #endregion

                #region Pauses
                // The same two legs as Horizontal, with a 3-second MovingActionNull after each
                // leg, bounded by TriggerDuree.
                case TypeMovingScript.Pause:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(0, ennemi.PositionCentre.Y),
                                        false,
                                        null,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{new TriggerLimiteX(ennemi, 40 , null)}));
                    actionScriptGlobal.AddAction(new MovingActionNull(ennemi.MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(3))));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(Global.ScreenWidth, ennemi.PositionCentre.Y),
                                            false,
                                            null,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{new TriggerLimiteX(ennemi, null , Global.ScreenWidth - taille.X)}));
                    actionScriptGlobal.AddAction(new MovingActionNull(ennemi.MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(3))));
                    break;
                // Moves straight up with MovingActionDirection until the top limit of 40, waits 3
                // seconds, moves down to ScreenHeight minus the sprite height, and waits 3 more
                // seconds.
                case TypeMovingScript.SlalomPause:
                    actionScriptGlobal.AddAction(new MovingActionDirection(
                                        new Vector2(0, -1),
                                        ennemi.MovingBehavior,
                                        null,
                                        false,
                                        new Trigger[]{new TriggerLimiteY(ennemi, 40 , null)}));
                    actionScriptGlobal.AddAction(new MovingActionNull(ennemi.MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(3))));

                    actionScriptGlobal.AddAction(new MovingActionDirection(
                                            new Vector2(0, 1),
                                            ennemi.MovingBehavior,
                                            null,
                                            false,
                                            new Trigger[]{new TriggerLimiteY(ennemi, null , Global.ScreenHeight - taille.Y)}));
                    actionScriptGlobal.AddAction(new MovingActionNull(ennemi.MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(3))));
                    break;
                // Goes up and down by direction first, then falls into Vertical's position-based
                // up and down legs. This case adds no waits.
                case TypeMovingScript.PauseSlalom:
                    actionScriptGlobal.AddAction(new MovingActionDirection(
                                        new Vector2(0, -1),
                                        ennemi.MovingBehavior,
                                        null,
                                        false,
                                        new Trigger[]{new TriggerLimiteY(ennemi, 40 , null)}));
                    actionScriptGlobal.AddAction(new MovingActionDirection(
                                            new Vector2(0, 1),
                                            ennemi.MovingBehavior,
                                            null,
                                            false,
                                            new Trigger[]{new TriggerLimiteY(ennemi, null , Global.ScreenHeight - taille.Y)}));

                    goto case TypeMovingScript.Vertical;
                // PauseLateralSlalomHaut goes to the upper left and then, through the next case,
                // to the upper right. PauseLateralSlalomBas does the same on the lower row.
                case TypeMovingScript.PauseLateralSlalomHaut:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(120, posY),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, posY) , 50))}));
                    goto case TypeMovingScript.PauseLateralSlalomHautLangue;
                case TypeMovingScript.PauseLateralSlalomBas:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(120, (Global.ScreenHeight - posY)),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, (Global.ScreenHeight - posY)) , 50))}));
                    goto case TypeMovingScript.PauseLateralSlalomBasLangue;
                case TypeMovingScript.PauseLateralSlalomHautLangue:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(1160, posY),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1160, posY) , 50))}));
                    break;
                case TypeMovingScript.PauseLateralSlalomBasLangue:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(1160, (Global.ScreenHeight - posY)),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1160, (Global.ScreenHeight - posY)) , 50))}));
                    break;
                #endregion

                #region Diagonales
                // Sets the target (X, -sprite height) and a null action bounded by a radius-300
                // TriggerPosition. Both use the position from before the enemy is moved. The enemy
                // is then placed off screen on its own side. Example: centre X 400 on a 1280
                // screen is under 640, so X becomes -(sprite width) - 20. Otherwise X becomes
                // 1300.
                case TypeMovingScript.Diagonale:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(ennemi.PositionCentre.X, -taille.Y),
                                        false,
                                        0, ennemi.MovingBehavior));

                    actionScriptGlobal.AddAction(new MovingActionNull(ennemi.MovingBehavior, new TriggerPosition(ennemi, ennemi.PositionCentre, 300)));
                    if (ennemi.PositionCentre.X < Global.ScreenWidth / 2)
                    {
                        ennemi.SetPosition(new Vector2(-ennemi.ElementGraphique.Texture.TaileSprite.X - 20, ennemi.Position.Y));
                    }
                    else
                    {
                        ennemi.SetPosition(new Vector2(1300, ennemi.Position.Y));
                    }
                    break;
                #endregion

                #region Robots
                // Robot2Pause1 starts at the upper left, then runs through the Bis cases: lower
                // right (1040), lower left, upper left, upper right (1040). Robot2Pause2 starts at
                // the lower left and goes straight to Robot2Pause2Bis.
                case TypeMovingScript.Robot2Pause1:
                    //Entrée => Attente en haut => attend en haut => attend en bas
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(120, posY),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, posY) , 50))}));
                    goto case TypeMovingScript.Robot2Pause1Bis;
                case TypeMovingScript.Robot2Pause2:
                    //Entrée => Attente en bas => attend en bas => attend en haut
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(120, (Global.ScreenHeight - posY)),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, (Global.ScreenHeight - posY)) , 50))}));
                    goto case TypeMovingScript.Robot2Pause2Bis;
                case TypeMovingScript.Robot2Pause1Bis:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(1040, (Global.ScreenHeight - posY)),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1040, (Global.ScreenHeight - posY)) , 50))}));
                    goto case TypeMovingScript.Robot2Pause2Bis;
                case TypeMovingScript.Robot2Pause2Bis:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(120, (Global.ScreenHeight - posY)),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, (Global.ScreenHeight - posY)) , 50))}));

                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(120, posY),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, posY) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(1040, posY),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1040, posY) , 50))}));
                    //entrée + pase
                    break;
                // Four fixed corners: upper left, upper right, lower right, lower left.
                // Robot2Diagonale2 below visits the same corners starting from the bottom.
                case TypeMovingScript.Robot2Diagonale1:
                    //Entrée => Attente en haut => diagonale bas
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(120, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, posY) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(1040, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1040, posY) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(1040, (Global.ScreenHeight - posY)),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1040, (Global.ScreenHeight - posY)) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(120, (Global.ScreenHeight - posY)),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, (Global.ScreenHeight - posY)) , 50))}));
                    break;
                case TypeMovingScript.Robot2Diagonale2:
                    //Entrée => Attente en Bas => diagonale haut
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(120, (Global.ScreenHeight - posY)),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, (Global.ScreenHeight - posY)) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(1040, (Global.ScreenHeight - posY)),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1040, (Global.ScreenHeight - posY)) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(1040, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1040, posY) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(120, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, posY) , 50))}));
                    break;
                // The Robot3 entries use a fixed Y of 300 instead of posY, at X 120 or 1160. Their
                // shared tails use X 600 as the right-hand column instead of 1040.
                case TypeMovingScript.Robot3Pause1L:
                    //Entrée => Attente Gauche => Attente Gauche => Attente Droite 
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(120, 300),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, 300) , 50))}));
                    goto case TypeMovingScript.Robot3Pause1LBis;
                case TypeMovingScript.Robot3Pause2L:
                    //Entrée => Attente Droite => Attente Droite => Attente Gauche 
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(1160, 300),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1160, 300) , 50))}));
                    goto case TypeMovingScript.Robot3Pause2LBis;
                case TypeMovingScript.Robot3Pause1LBis:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(600, (Global.ScreenHeight - posY)),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(600, (Global.ScreenHeight - posY)) , 50))}));
                    goto case TypeMovingScript.Robot3Pause2LBis;
                case TypeMovingScript.Robot3Pause2LBis:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(120, (Global.ScreenHeight - posY)),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, (Global.ScreenHeight - posY)) , 50))}));

                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(120, posY),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, posY) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(600, posY),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(600, posY) , 50))}));
                    break;
                // Goes from (120, 300) through (600, upper), (600, lower) and (120, lower).
                // Robot3Diagonale2L starts on the lower row instead.
                case TypeMovingScript.Robot3Diagonale1L:
                    //Entrée => Attente Gauche => Diagonale Bas
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(120, 300),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, 300) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(600, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(600, posY) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(600, (Global.ScreenHeight - posY)),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(600, (Global.ScreenHeight - posY)) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(120, (Global.ScreenHeight - posY)),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, (Global.ScreenHeight - posY)) , 50))}));
                    break;
                case TypeMovingScript.Robot3Diagonale2L:
                    //Entrée => Attente Gauche => Diagonale Haut
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(120, (Global.ScreenHeight - posY)),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, (Global.ScreenHeight - posY)) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(600, (Global.ScreenHeight - posY)),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(600, (Global.ScreenHeight - posY)) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(600, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(600, posY) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(120, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, posY) , 50))}));
                    break;
                // Same layout as Robot2 with 1160 as the right-hand column. Robot4Pause1R enters
                // at (120, 300) and Robot4Pause2R at (1160, 300), each then following its Bis
                // chain.
                case TypeMovingScript.Robot4Pause1R:
                    //Traverse => Attente Haut => Traverse => Attente Bas
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(120, 300),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, 300) , 50))}));
                    goto case TypeMovingScript.Robot4Pause1RBis;
                case TypeMovingScript.Robot4Pause2R:
                    //Traverse => Attente Bas => Traverse => Attente Haut   
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(1160, 300),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1160, 300) , 50))}));
                    goto case TypeMovingScript.Robot4Pause2RBis;
                case TypeMovingScript.Robot4Pause1RBis:
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(1160, (Global.ScreenHeight - posY)),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1160, (Global.ScreenHeight - posY)) , 50))}));
                    goto case TypeMovingScript.Robot4Pause2RBis;
                case TypeMovingScript.Robot4Pause2RBis:
                        actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(120, (Global.ScreenHeight - posY)),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, (Global.ScreenHeight - posY)) , 50))}));

                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(120, posY),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, posY) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(1160, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1160, posY) , 50))}));
                    break;
                case TypeMovingScript.Robot4Diagonale1R:
                    //Traverse => Attente Haut => Diagonale Bas
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(120, 300),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, 300) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(1160, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1160, posY) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(1160, (Global.ScreenHeight - posY)),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1160, (Global.ScreenHeight - posY)) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(120, (Global.ScreenHeight - posY)),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, (Global.ScreenHeight - posY)) , 50))}));
                    break;
                case TypeMovingScript.Robot4Diagonale2R:
                    //Traverse => Attente Bas => diagonale Haut
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(120, (Global.ScreenHeight - posY)),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, (Global.ScreenHeight - posY)) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                        new Vector2(1160, (Global.ScreenHeight - posY)),
                                        false,
                                        0,
                                        ennemi.MovingBehavior,
                                        null,
                                        new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1160, (Global.ScreenHeight - posY)) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(1160, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(1160, posY) , 50))}));
                    actionScriptGlobal.AddAction(new MovingActionPosition(
                                            new Vector2(120, posY),
                                            false,
                                            0,
                                            ennemi.MovingBehavior,
                                            null,
                                            new Trigger[]{
                                        new TriggerNegation(new TriggerPosition(ennemi , new Vector2(120, posY) , 50))}));
                    break;
                #endregion
                // A script value without a case here, including any value reached by the Random
                // draw, throws with the script name in the message.
                default: throw new Exception(string.Format("Le script de mouvement {0} n'existe pas", type));
            }
            
            // Evitement de tirs
            if (ennemi.PeutEviterTir)
            {
                // The evasion action lives in the enemy's own Actions under "EviteTir", not inside
                // the returned script. It is built with 600 and a TriggerPositionElement of radius
                // 200 on this enemy. Update supplies its targets and the trigger's shot list each
                // frame.
                ennemi.Actions.Add("EviteTir", new MovingActionFuiteElement(null, 600, ennemi.MovingBehavior, null, 
                    new TriggerPositionElement(ennemi, 200)));
            }
            return actionScriptGlobal;
        }

        /// <summary>
        /// Génére une arme
        /// </summary>
        /// <param name="typeArme">Type de l'arme</param>
        /// <param name="typeDegat">Type de dégats</param>
        /// <param name="niveauArme">Niveau de l'arme</param>
        /// <returns></returns>
        public Arme GetArme(TypeArme typeArme, TypeDegat typeDegat, int niveauArme)
        {
            // A Random weapon type draws from 2 upward when the level is above 3, and from 1
            // upward otherwise, up to the number of enum values minus one. MultiMissile becomes
            // MultiFusil unless the 10-second window is open. If the window is open, it is used up
            // and the type is drawn once more; that second draw is kept whatever it gives.
            if (typeArme == TypeArme.Random)
            {
                typeArme = (TypeArme)Random.Next(niveauArme > 3 ? 2 : 1, Tools.GetEnumValues<TypeArme>().Count);
                if (typeArme == TypeArme.MultiMissile && !IsMultiHomingPossible)
                {
                    typeArme = TypeArme.MultiFusil;
                }
                // si multiguidage, on rejoue pour ialéatoire
                if (typeArme == TypeArme.MultiMissile)
                {
                    // Si c'etait multiguidage, on joue aleatoire entre double, gatling, guidée
                    typeArme = (TypeArme)Random.Next(niveauArme > 3 ? 2 : 1, Tools.GetEnumValues<TypeArme>().Count);
                }
            }
            // A Random damage type becomes the enum value 1 or 2, the same draw GetEnnemi uses for
            // shields.
            if (typeDegat == TypeDegat.Random)
            {
                typeDegat = (TypeDegat)Random.Next(1, 3);
            }

            Arme arme = null;

            Texture2DSprites sprite = ContentManager.Get<Texture2DSprites>("Bullets01");
            // Bullet sprite: Balle gives "BalleEnnemis", and every other damage type gives
            // "EnergieEnnemis".
            string nomBullets = typeDegat == TypeDegat.Balle ? "BalleEnnemis" : "EnergieEnnemis";
            int niveauCourant;
            switch (typeArme)
            {
                case TypeArme.Base:
                    // The basic weapon fires at the base cadence and passes 0 for both
                    // level-dependent arguments.
                    arme = new Arme(0, Global.CadenceTirBase, 0, 0, typeDegat, sprite, nomBullets );
                    break;
                case TypeArme.MultiFusil: // double
                    // The double weapon passes Global.CadenceTirBase - 10 and level + 1 as its
                    // third argument. Example: level 2 gives 3.
                    arme = new Arme(0, Global.CadenceTirBase - 10, niveauArme + 1, 0,  typeDegat, sprite, nomBullets);
                    break;
                case TypeArme.Missile: // Canon
                    // A Missile weapon gets at most level 1 for its last parameter: levels 0 and 1
                    // stay as they are, and anything higher becomes 1.
                    arme = new Arme(0, Global.CadenceTirBase, 0, (niveauArme > 1 ? 1 : niveauArme), typeDegat, sprite, nomBullets);
                    break;
                case TypeArme.MultiMissile:
                    // Pour les ennemis, le guidage arrive plus vite
                    niveauCourant = niveauArme;
                    if (niveauCourant > 1)
                    {
                        niveauCourant--;
                    }
                    if (niveauCourant >1)
                    {
                        niveauCourant = 1;
                    }
                    arme = new Arme(0, Global.CadenceTirBase, niveauCourant, niveauArme, typeDegat, sprite, nomBullets);
                    break;
            }
            // Random is drawn again above, so every TypeArme value has its case here.
            arme.TypeDegat = typeDegat;
            // The particle hitbox is a circle derived from the Bullets01 sheet, the same for every
            // weapon type.
            arme.CollisionShapeParticules = new CollisionCircle(sprite, false);



            return arme;
        }

        /// <summary>
        /// Returns what the player can aim at. Bosses are included only when inclutBoss is true,
        /// and then whatever their health. The living turrets of each boss are always included.
        /// Regular enemies count only while Vie is above zero.
        /// </summary>
        public List<Ennemi> GetEnnemisCiblable(bool inclutBoss)
        {
            List<Ennemi> ennemis = new List<Ennemi>();
            if (Ennemis != null && Ennemis.Count > 0)
            {
                foreach (Ennemi ennemi in Ennemis)
                {
                    if (ennemi is EnnemiBoss)
                    {
                        if (inclutBoss)
                        {
                            ennemis.Add(ennemi);
                        }
                        Dictionary<string, EnnemiTourelle> tourelles = ennemi.GetComposants<EnnemiTourelle>();
                        if (tourelles != null && tourelles.Count > 0)
                        {
                            foreach (EnnemiTourelle tourelle in tourelles.Values)
                            {
                                if (tourelle.Vie > 0)
                                {
                                    ennemis.Add(tourelle);
                                }
                            }
                        }
                    }
                    else if (ennemi.Vie > 0)
                    {
                        ennemis.Add(ennemi);
                    }
                }
            }
            return ennemis;
        }


        /// <summary>
        /// Collects every enemy weapon. For bosses, only turret weapons are taken, not the boss's
        /// own Armes. Regular enemies contribute their weapons whether alive or dead. Orphan
        /// weapons are added last.
        /// </summary>
        public List<Arme> GetArmes()
        {
            List<Arme> armes = new List<Arme>();
            if (Ennemis != null && Ennemis.Count > 0)
            {
                foreach (Ennemi ennemi in Ennemis)
                {
                    if (ennemi is EnnemiBoss)
                    {
                        Dictionary<string, EnnemiTourelle> tourelles = ennemi.GetComposants<EnnemiTourelle>();
                        if (tourelles != null && tourelles.Count > 0)
                        {
                            foreach (EnnemiTourelle tourelle in tourelles.Values)
                            {
                                if (tourelle.Armes != null)
                                {
                                    armes.AddRange(tourelle.Armes);
                                }
                            }
                        }
                    } else if (ennemi.Armes != null)
                    {
                        armes.AddRange(ennemi.Armes);
                    }
                }
            }
            if (ArmesOrphelines != null && ArmesOrphelines.Count > 0)
            {
                armes.AddRange(ArmesOrphelines);
            }
            return armes;
        }

        /// <summary>
        /// Returns the bosses in the order they sit in Ennemis. The list is new on each call, so
        /// changing it does not affect Ennemis.
        /// </summary>
        public List<Ennemi> GetBosses()
        {
            List<Ennemi> bosses = new List<Ennemi>();
            if (Ennemis != null && Ennemis.Count > 0)
            {
                foreach (Ennemi ennemi in Ennemis)
                {
                    if (ennemi is EnnemiBoss)
                    {
                        bosses.Add(ennemi);
                    }
                }
            }
            return bosses;
        }

        /// <summary>
        /// Takes the enemy out of Ennemis and moves its weapons to ArmesOrphelines. Update then
        /// keeps those weapons running until their last shot is gone. Clearing Triggers first
        /// follows the existing note above, which ties it to keeping the shots in flight.
        /// </summary>
        protected void RemoveEnnemi( Ennemi ennemi )
        {
            Ennemis.Remove(ennemi);
            ennemi.Armes.ForEach(a =>
                {
                    // Plus de trigger sinon les tirs en cours sont supprimés
                    a.Triggers = null;
                }
                );
            ArmesOrphelines.AddRange(ennemi.Armes);
        }
        #endregion

        #region Evenements
        /// <summary>
        /// Picks the firing sound from the first particle of the event. Balle plays
        /// "BulletShoot01", and every other damage type plays "EnergyShoot01".
        /// </summary>
        protected void Ennemi_Tir(object sender, ParticulesEventArgs e)
        {
            Munition munition = e.Particules.First() as Munition;
            if (munition.TypeDegat == TypeDegat.Balle)
            {
                Game.SoundManager.PlaySoundEffect("BulletShoot01");
            }
            else
            {
                Game.SoundManager.PlaySoundEffect("EnergyShoot01");
            }
        }
        #endregion
        #endregion //Méthodes
    }
}
