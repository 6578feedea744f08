/*
 * Spawns, moves, draws and discards the objects of a bonus level: obstacles (droids, rockets and
 * walls) kept in Objets, and collectable pollens kept in Pollens. InitializeNiveau loads the
 * level's spawn rate, pollen energy budget and wall percentages, and clears both lists and timers.
 * On each enabled Update, GenereObjets and GenerePollens may add new entries, every entry is
 * updated, and entries outside a fixed box (x from -100 to 1400, y from -100 to 900) are removed.
 * Pollen pacing reads the remaining level time from the NiveauProcessor component, so that
 * component must be registered with the game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using ALRIMEX.Library.Base;
using ALRIMEX.Library.GamePlay;
using ALRIMEX.Library.GamePlay.GameElements;
using ALRIMEX.Library.GamePlay.Templates;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.Input;
using ALRIMEX.Library.IA;
using ALRIMEX.Library.IA.Actions;
using ALRIMEX.Library.IA.Behaviors;
using ALRIMEX.Library.IA.Collisions;
using ALRIMEX.Library.IA.Triggers;
using ALRIMEX.SteamShooter.Objets;

namespace ALRIMEX.SteamShooter.Process
{
	/// <summary>
	/// Représente le processeur de gestion des objets bonus du shoot them up.
	/// </summary>
	public class ObjetsBonusProcessor : DrawableGameElementComponent
	{
		#region Overrides
		/// <summary>
		/// Selects the drawing parameter set named "Transparent" for this component.
		/// </summary>
		public override string DrawingParametersName { get { return "Transparent"; } }
		#endregion

		#region Propriétés
		/// <summary>
		/// Obtient ou définit la liste d'objets.
		/// </summary>
		public List<ObjetPercutable> Objets { get; set; }
		/// <summary>
		/// Obtient ou définit la liste des pollens.
		/// </summary>
		public List<ObjetPollen> Pollens { get; set; }
		/// <summary>
		/// Obtient ou définit le temps depuis le dernier objet.
		/// </summary>
		protected TimeSpan TempsDepuisDernierObjet { get; set; }
		/// <summary>
		/// Obtient ou définit le temps depuis le dernier pollen.
		/// </summary>
		protected TimeSpan TempsDepuisDernierPollen { get; set; }
		/// <summary>
		/// Obtient ou définit l'énergie restante du niveau.
		/// </summary>
		protected int EnergieRestant { get; set; }
		/// <summary>
		/// Obtient ou définit le nombre d'ennemis par seconde.
		/// </summary>
		protected Single EnnemisParSeconde { get; set; }
		/// <summary>
		/// Obtient ou définit le pourcentage de mur horizontal.
		/// </summary>
		protected Int32 PourcentageMurHorizontal { get; set; }
		/// <summary>
		/// Obtient ou définit le pourcentage de mur vertical.
		/// </summary>
		protected Int32 PourcentageMurVertical { get; set; }

		/// <summary>
		/// Obtient le pourcentage total de mur.
		/// </summary>
		protected Int32 PourcentageMurTotal { get { return this.PourcentageMurVertical + this.PourcentageMurHorizontal; } }
		/// <summary>
		/// Obtient ou définit l'énergie.
		/// </summary>
		public Int32 Energie { get; set; }
		#endregion

		#region Constructeurs
		/// <summary>
		/// Constructeur.
		/// </summary>
		public ObjetsBonusProcessor(NNGame game)
			: base(game)
		{
			// Creating both lists here lets Draw and Update run before InitializeNiveau, which
			// later replaces them with fresh lists.
			this.Objets = new List<ObjetPercutable>();
			this.Pollens = new List<ObjetPollen>();
		}
		#endregion

		#region Méthodes
		/// <summary>
		/// Nothing is preloaded: each texture is fetched from ContentManager when an object is
		/// spawned.
		/// </summary>
		protected override void LoadContent()
		{
		}
		#endregion

		#region Méthodes XNA
		/// <summary>
		/// Dessine l'élément.
		/// </summary>
		public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
		{
			// Ennemis
			if (this.Objets != null)
			{
				// Obstacles are drawn in list order, then the pollens.
				foreach (ObjetPercutable objet in this.Objets)
				{
					objet.Draw(spriteBatch);
				}

				foreach (ObjetPollen pollen in this.Pollens)
				{
					pollen.Draw(spriteBatch);
				}
			}
		}
		/// <summary>
		/// Met à jour l'élément.
		/// </summary>
		public override void Update(GameTime gameTime)
		{
			// While disabled, nothing spawns or moves, but base.Update below still runs.
			if (Enabled)
			{
				// Spawning happens before the update loops, so a new object gets its first Update
				// in the same frame it is created.
				this.GenereObjets(gameTime);
				this.GenerePollens(gameTime);

				foreach (ObjetPercutable objet in this.Objets)
				{
					objet.Update(gameTime);
				}


				// The bounds are strict: an object placed at exactly y = -100 (horizontal walls,
				// blue pollens, Rocket01) or x = -100 (Rocket02) is kept.
				IEnumerable<ObjetPercutable> objetsHorsPiste = this.Objets.Where(o => o.Position.X > 1400 || o.Position.X < -100 || o.Position.Y < -100 || o.Position.Y > 900);
				if (objetsHorsPiste.Any())
				{
					// The query is copied to a list first because removing from Objets while the
					// lazy Where query enumerates it would throw.
					List<ObjetPercutable> aEffacer = objetsHorsPiste.ToList();
					foreach (ObjetPercutable objet in aEffacer)
					{
						this.Objets.Remove(objet);
					}
				}

				foreach (ObjetPollen pollen in this.Pollens)
				{
					pollen.Update(gameTime);
				}


				// Same bounding box and copy-then-remove steps as for the obstacles.
				IEnumerable<ObjetPollen> pollensHorsPiste = this.Pollens.Where(o => o.Position.X > 1400 || o.Position.X < -100 || o.Position.Y < -100 || o.Position.Y > 900);
				if (pollensHorsPiste.Any())
				{
					List<ObjetPollen> aEffacer = pollensHorsPiste.ToList();
					foreach (ObjetPollen pollen in aEffacer)
					{
						this.Pollens.Remove(pollen);
					}
				}
			}

			// Called whether or not the component is enabled.
			base.Update(gameTime);
		}

		/// <summary>
		/// The three input handlers are empty, so this component ignores input commands.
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
		#endregion

		/// <summary>
		/// Initialise le niveau.
		/// </summary>
		public void InitializeNiveau(NiveauBonus niveau)
		{
			// Copies the level settings; EnergieRestant is the pollen energy still to be spawned,
			// which GenerePollens spends.
			this.EnnemisParSeconde = niveau.EnnemisParSeconde;
			this.EnergieRestant = niveau.EnergieTotale;
			this.PourcentageMurHorizontal = niveau.PourcentageMurHorizontal;
			this.PourcentageMurVertical = niveau.PourcentageMurVertical;

			this.TempsDepuisDernierObjet = TimeSpan.Zero;
			this.TempsDepuisDernierPollen = TimeSpan.Zero;
			// Any objects left from a previous level are dropped by replacing the lists.
			this.Pollens = new List<ObjetPollen>();
			this.Objets = new List<ObjetPercutable>();
			this.Energie = 0;
		}

		protected void GenerePollens(GameTime gameTime)
		{
			// The timer keeps accumulating even once the energy budget is spent.
			TempsDepuisDernierPollen += gameTime.ElapsedGameTime;

			// Supplies TempsRestant, the remaining level time used to pace pollens.
			NiveauProcessor niveauProcessor = this.Game.GameComponentManager.GetComponent<NiveauProcessor>();
			if (EnergieRestant > 0)
			{
				// The interval is TempsRestant / EnergieRestant seconds, spreading the remaining
				// energy over the remaining time: with 30 energy and 60 s left, a pollen appears
				// about every 2 s. It is recomputed each frame, so it changes as energy is spent
				// and time runs down.
				if (TempsDepuisDernierPollen > TimeSpan.FromSeconds(1 / (EnergieRestant / niveauProcessor.TempsRestant.TotalSeconds)))
				{
					// The timer restarts from zero instead of subtracting the interval, so any
					// time beyond the interval is lost.
					TempsDepuisDernierPollen = TimeSpan.Zero;

					Viewport viewport = Game.GraphicsDevice.Viewport;
					Rectangle titleSafeArea = viewport.TitleSafeArea;

					ObjetPollen element = new ObjetPollen(ContentManager.Get<Texture2DSprites>("ObjetPollen01"));
					// Next(0, 7) yields 0 to 6. Cases 0 to 5 come in pairs, so yellow, green and
					// pink each have a 2/7 chance and blue has a 1/7 chance.
					Int32 indexType = this.Random.Next(0, 7);

					ActionScript scriptObjet = new ActionScript(true);
					switch (indexType)
					{
						// The three horizontal pollen types differ only in sprite and zigzag leg
						// length (300, 1800 or 3000 ms). Each enters at x = 1300 with y from 100
						// to 599 and drifts left while the script alternates between up-left and
						// down-left.
						case 0:
						case 1:
							element.Energie = 1;
							element.SetPotentielMouvement(null, 400f, 20f);
							element.SetPosition(new Vector2(1300, this.Random.Next(100, 600)));
							element.ElementGraphique.SetSpriteCourant("Jaune");
							element.ElementGraphique.Origin = new Vector2(16, 16);
							element.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(23f, 24f), 14f));
							element.Actions.Add("Direction", new MovingActionDirection(new Vector2(-1f, 0f), element.MovingBehavior));

							scriptObjet.AddAction(new MovingActionDirection(new Vector2(-1f, -1f), element.MovingBehavior, null, false, new TriggerDuree(TimeSpan.FromMilliseconds(300))));
							scriptObjet.AddAction(new MovingActionDirection(new Vector2(-1f, 1f), element.MovingBehavior, null, false, new TriggerDuree(TimeSpan.FromMilliseconds(300))));
							break;

						case 2:
						case 3:
							element.Energie = 1;
							element.SetPotentielMouvement(null, 400f, 20f);
							element.SetPosition(new Vector2(1300, this.Random.Next(100, 600)));
							element.ElementGraphique.SetSpriteCourant("Vert");
							element.ElementGraphique.Origin = new Vector2(16, 16);
							element.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(23f, 24f), 14f));
							element.Actions.Add("Direction", new MovingActionDirection(new Vector2(-1f, 0f), element.MovingBehavior));

							scriptObjet.AddAction(new MovingActionDirection(new Vector2(-1f, -1f), element.MovingBehavior, null, false, new TriggerDuree(TimeSpan.FromMilliseconds(1800))));
							scriptObjet.AddAction(new MovingActionDirection(new Vector2(-1f, 1f), element.MovingBehavior, null, false, new TriggerDuree(TimeSpan.FromMilliseconds(1800))));
							break;

						case 4:
						case 5:
							element.Energie = 1;
							element.SetPotentielMouvement(null, 400f, 20f);
							element.SetPosition(new Vector2(1300, this.Random.Next(100, 600)));
							element.ElementGraphique.SetSpriteCourant("Rose");
							element.ElementGraphique.Origin = new Vector2(16, 16);
							element.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(23f, 24f), 14f));
							element.Actions.Add("Direction", new MovingActionDirection(new Vector2(-1f, 0f), element.MovingBehavior));

							scriptObjet.AddAction(new MovingActionDirection(new Vector2(-1f, -1f), element.MovingBehavior, null, false, new TriggerDuree(TimeSpan.FromMilliseconds(3000))));
							scriptObjet.AddAction(new MovingActionDirection(new Vector2(-1f, 1f), element.MovingBehavior, null, false, new TriggerDuree(TimeSpan.FromMilliseconds(3000))));
							break;

						// Blue pollen is worth 2 energy. It drops from above the screen at x from
						// 300 to 899, uses two collision circles, and has no "Direction" action:
						// its direction is set directly and then swayed by ±0.1 horizontally every
						// 600 ms.
						case 6:
							element.Energie = 2;
							element.SetPotentielMouvement(null, 250f, 10f);
							element.SetPosition(new Vector2(this.Random.Next(300, 900), -100));
							element.ElementGraphique.SetSpriteCourant("Bleu");
							element.ElementGraphique.Origin = new Vector2(23, 16);
							element.AddOrUpdateCollisionShape("Bas", new CollisionCircle(new Vector2(23f, 42), 7));
							element.AddOrUpdateCollisionShape("Haut", new CollisionCircle(new Vector2(23f, 17), 10));
							element.Direction = new Vector2(0.1f, 1f);

							scriptObjet.AddAction(new MovingActionDirection(new Vector2(-0.1f, 1), element.MovingBehavior, null, false, new TriggerDuree(TimeSpan.FromMilliseconds(600))));
							scriptObjet.AddAction(new MovingActionDirection(new Vector2(0.1f, 1), element.MovingBehavior, null, false, new TriggerDuree(TimeSpan.FromMilliseconds(600))));
							break;
					}

					// Every pollen swings like a pendulum: +60, then -60 for twice as long, then
					// +60 again.
					ActionScript scriptTourne = new ActionScript(true);
					scriptTourne.AddAction(new MovingActionRotation(60, element.MovingBehavior, new TriggerDuree(TimeSpan.FromMilliseconds(600))));
					scriptTourne.AddAction(new MovingActionRotation(-60, element.MovingBehavior, new TriggerDuree(TimeSpan.FromMilliseconds(1200))));
					scriptTourne.AddAction(new MovingActionRotation(60, element.MovingBehavior, new TriggerDuree(TimeSpan.FromMilliseconds(600))));
					element.Actions.Add("Pendule", scriptTourne);

					element.Actions.Add("Mouvement", scriptObjet);

					// A blue pollen can take EnergieRestant from 1 to -1. The > 0 test above then
					// stops further spawning.
					EnergieRestant -= element.Energie;
					this.Pollens.Add(element);
				}
			}
		}

		/// <summary>
		/// Génère les ennemis.
		/// </summary>
		protected void GenereObjets(GameTime gameTime)
		{
			// Objects are spawned every 1 / EnnemisParSeconde seconds: at 2 per second, once every
			// 0.5 s. A value of 0 or less disables this spawning, while the timer keeps
			// accumulating.
			TempsDepuisDernierObjet += gameTime.ElapsedGameTime;

			if (this.EnnemisParSeconde > 0 && TempsDepuisDernierObjet > TimeSpan.FromSeconds(1 / this.EnnemisParSeconde))
			{
				TempsDepuisDernierObjet = TimeSpan.Zero;
				Viewport viewport = Game.GraphicsDevice.Viewport;
				Rectangle titleSafeArea = viewport.TitleSafeArea;

				// Integer division turns the wall percentage into a 1-in-N chance. A total of 20
				// gives Next(5), so 20 %. A total of 30 gives Next(3), so about 33 %. Any total
				// above 100 gives Next(0), which always returns 0, so every spawn is a wall.
				if (PourcentageMurTotal > 0
					&& this.Random.Next(100 / PourcentageMurTotal) == 0)
				{
					// Picks the wall orientation in proportion to the two percentages: with
					// vertical 10 and horizontal 30, values 0 to 9 of Next(40) give a vertical
					// wall (25 %).
					Int32 murAvecBrecheMilieu = this.Random.Next(PourcentageMurTotal);
					if (murAvecBrecheMilieu < PourcentageMurVertical)
					{
						// Vertical wall: a column of blocks at x = 1300, y = 0 to 700 in steps of
						// 100, moving left. The two-block gap starts at 100, 200, 300 or 400.
						Int32 valeurBrecheSansMilieu = this.Random.Next(1, 5) * 100;

						// There are 8 slots (0 to 700). The gap removes two of them, so 6 blocks
						// are created.
						for (Int32 valeurPositionLigne = 0; valeurPositionLigne <= 700; valeurPositionLigne += 100)
						{
							if (valeurPositionLigne != valeurBrecheSansMilieu
								&& valeurPositionLigne != valeurBrecheSansMilieu + 100)
							{
								ObjetPercutableMur mur = new ObjetPercutableMur(ContentManager.Get<Texture2DSprites>("ObjetMur01"));
								mur.SetPotentielMouvement(200);
								mur.SetPosition(new Vector2(1300, valeurPositionLigne));
								mur.Actions.Add("Direction", new MovingActionDirection(new Vector2(-1f, 0f), mur.MovingBehavior));

								mur.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(48f, 56f), 17f));

								this.Objets.Add(mur);
							}
						}
					}
					else
					{
						// Horizontal wall: a row of blocks at y = -100, x = 0 to 1200, falling
						// downward. The two-block gap starts at 300 to 800.
						Int32 valeurBrecheSansMilieu = this.Random.Next(3, 9) * 100;

						// There are 13 slots (0 to 1200). The gap removes two of them, so 11
						// blocks are created.
						for (Int32 valeurPositionLigne = 0; valeurPositionLigne <= 1200; valeurPositionLigne += 100)
						{
							if (valeurPositionLigne != valeurBrecheSansMilieu
								&& valeurPositionLigne != valeurBrecheSansMilieu + 100)
							{
								ObjetPercutableMur mur = new ObjetPercutableMur(ContentManager.Get<Texture2DSprites>("ObjetMur02"));
								mur.SetPotentielMouvement(200);
								mur.SetPosition(new Vector2(valeurPositionLigne, -100));
								mur.Actions.Add("Direction", new MovingActionDirection(new Vector2(0f, 1f), mur.MovingBehavior));

								mur.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(48f, 56f), 17f));

								this.Objets.Add(mur);
							}
						}
					}

					// A wall takes the place of the regular enemy for this spawn tick.
					return;
				}

				// Values 0 to 3 build "ObjetDroid01" to "ObjetDroid04", and 4 to 5 build
				// "ObjetRocket01" to "ObjetRocket02". For example, 5 gives "ObjetRocket0" + 2. The
				// initial "ObjetDroid01" is always overwritten.
				Int32 typeObjet = this.Random.Next(6);
				String nomImage = "ObjetDroid01";
				if (typeObjet < 4)
				{
					nomImage = "ObjetDroid0" + (typeObjet + 1);
				}
				else
				{
					nomImage = "ObjetRocket0" + (typeObjet - 3);
				}

				Texture2DSprites sprite = ContentManager.Get<Texture2DSprites>(nomImage);
				ObjetPercutable element = null;

				// Droids are plain ObjetPercutable instances; rockets use ObjetPercutableMissile.
				if (typeObjet < 4)
				{
					element = new ObjetPercutable(sprite);
				}
				else
				{
					element = new ObjetPercutableMissile(sprite);
				}

				// The default spawn is just off the right edge, at a y within the title-safe area
				// and at least 100 pixels above its bottom. Both rocket cases replace this
				// position.
				Single positionY = this.Random.Next(titleSafeArea.Top, titleSafeArea.Bottom - 100);
				element.SetPosition(new Vector2(1300, positionY));
				element.Actions.Add("Direction", new MovingActionDirection(new Vector2(-1f, 0f), element.MovingBehavior));

				// With screen y pointing down, 1 makes the droid's vertical oscillation start
				// downward and -1 makes it start upward.
				Int32 directionMonte = (this.Random.Next(2) == 0) ? 1 : -1;
				ActionScript script = null;

				// Every name built above matches one case, so each type gets its speed, collision
				// circle and optional script here.
				switch (nomImage)
				{
					case "ObjetDroid01":
						element.SetPotentielMouvement(50f, 500f, 100);
						element.ElementGraphique.IsDirectionLinkedWithParent = true;
						element.ElementGraphique.Angle = 180;
						element.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(49f, 55f), 15f));

						script = new ActionScript(true);
						// The two leg durations are drawn once, at spawn, from 500 to 1499 ms.
						// Each Droid01 therefore keeps its own irregular zigzag.
						script.AddAction(new MovingActionDirection(new Vector2(0f, directionMonte), element.MovingBehavior, null, false, new TriggerDuree(TimeSpan.FromMilliseconds(this.Random.Next(500, 1500)))));
						script.AddAction(new MovingActionDirection(new Vector2(0f, -directionMonte), element.MovingBehavior, null, false, new TriggerDuree(TimeSpan.FromMilliseconds(this.Random.Next(500, 1500)))));
						break;

					case "ObjetDroid02":
						element.SetPotentielMouvement(null, 400f, 100f);
						element.ElementGraphique.IsDirectionLinkedWithParent = true;
						element.ElementGraphique.Angle = 180;
						element.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(45f, 53f), 21f));

						script = new ActionScript(true);
						script.AddAction(new MovingActionDirection(new Vector2(0f, directionMonte), element.MovingBehavior, null, false, new TriggerDuree(TimeSpan.FromMilliseconds(1000))));
						script.AddAction(new MovingActionDirection(new Vector2(0f, -directionMonte), element.MovingBehavior, null, false, new TriggerDuree(TimeSpan.FromMilliseconds(1000))));
						break;

					case "ObjetDroid03":
						element.SetPotentielMouvement(600f);
						element.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(47f, 50f), 13f));

						script = new ActionScript(true);
						script.AddAction(new MovingActionDirection(new Vector2(0f, directionMonte), element.MovingBehavior, null, false, new TriggerDuree(TimeSpan.FromMilliseconds(1000))));
						script.AddAction(new MovingActionDirection(new Vector2(0f, -directionMonte), element.MovingBehavior, null, false, new TriggerDuree(TimeSpan.FromMilliseconds(1000))));
						break;

					// Droid04 has no script and flies straight left, with a large collision
					// circle.
					case "ObjetDroid04":
						element.SetPotentielMouvement(300f);
						element.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(61f, 42f), 40f));
						break;

					case "ObjetRocket01":
						element.SetPotentielMouvement(800f);
						element.SetPosition(new Vector2(this.Random.Next(200, 1200), -100));
						element.ElementGraphique.IsDirectionLinkedWithParent = true;
						element.ElementGraphique.Angle = 180;
						element.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(42f, 47f), 14f));
						// Clearing removes the leftward "Direction" action so that the rocket only
						// follows the new direction. Next(10, 60) = 35 gives (-0.35, 1): falling
						// and drifting left.
						element.Actions.Clear();
						element.Actions.Add("Direction", new MovingActionDirection(new Vector2((float)this.Random.Next(10, 60) / -100f, 1), element.MovingBehavior));
						break;

					case "ObjetRocket02":
						element.SetPotentielMouvement(900f);
						// Enters from below at y = 800, inside the culling box, and climbs up and
						// to the right, with a horizontal part from 0.10 to 0.59.
						element.SetPosition(new Vector2(this.Random.Next(-100, 1000), 800));
						element.ElementGraphique.IsDirectionLinkedWithParent = true;
						element.ElementGraphique.Angle = 180;
						element.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(42f, 47f), 14f));
						element.Actions.Clear();
						element.Actions.Add("Direction", new MovingActionDirection(new Vector2((float)this.Random.Next(10, 60) / 100f, -1), element.MovingBehavior));
						break;
				}

				// Only Droid01 to Droid03 build a script; Droid04 and both rockets leave it null.
				if (script != null)
					element.Actions.Add("Script", script);

				this.Objets.Add(element);
			}
		}
	}
}
