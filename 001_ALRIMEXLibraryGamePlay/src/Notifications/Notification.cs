/*
 * Shows a pop-up element built from an optional background and an optional foreground, both stored
 * as named components. Start puts it back at its base position and activates it. An action script
 * registered under "Affichage" then runs three steps: a move along the given direction, a still
 * step tied to a duration trigger of TempsAffichage, and a move along the opposite direction.
 * IsActive follows the first action's trigger, and Update and Draw only run while IsActive is
 * true.
 */
using System;
using System.Linq;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA;
using ALRIMEX.Library.IA.Actions;
using ALRIMEX.Library.IA.Behaviors;
using ALRIMEX.Library.IA.Triggers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ALRIMEX.Library.GamePlay.Notifications
{
	public class Notification : ElementIA
	{
		/// <summary>
		/// The getter returns null when the component is missing or is not an Element2DGraphique.
		/// The setter parents the value to this notification and stores it under "ArrierePlan",
		/// replacing any earlier one.
		/// </summary>
		public Element2DGraphique ArrierePlan
		{
			get
			{
				return Composants != null && Composants.ContainsKey("ArrierePlan") ? Composants["ArrierePlan"] as Element2DGraphique : null;
			}
			set
			{
				if (value != null) 
					value.Parent = this;
				if (Composants.ContainsKey("ArrierePlan")) 
					Composants["ArrierePlan"] = value;
				else
					Composants.Add("ArrierePlan", value);
			}
		}
		public Element2D PremierPlan
		{
			get
			{
				return Composants != null && Composants.ContainsKey("PremierPlan") ? Composants["PremierPlan"] : null;
			}
			set
			{
				if (value != null) 
					value.Parent = this;
				if (Composants.ContainsKey("PremierPlan")) 
					Composants["PremierPlan"] = value;
				else
					Composants.Add("PremierPlan", value);
			}
		}
		
		public Vector2 PositionBase { get; set; }
		
		public TimeSpan TempsAffichage { get; set; }
		/// <summary>
		/// While any action exists, the notification counts as active only if the base flag is set
		/// and the first action reports IsTriggered. Update and Draw therefore stop whenever that
		/// trigger is off, even if nobody clears the base flag.
		/// </summary>
		public override bool IsActive
		{
			get
			{
				if(Actions != null && Actions.Count > 0)
				{
					if (base.IsActive)
					{
						return Actions.First().Value.IsTriggered;
					}
					return false;
				}
				return base.IsActive;
			}
			set
			{
				base.IsActive = value;
			}
		}
		public Notification(TimeSpan tempsAffichage, Vector2 direction, float vitesse, Vector2 position, Element2DGraphique arrierePlan, Element2D premierPlan)
			: base()
		{
			Profondeur = 0.001f;
			TempsAffichage = tempsAffichage;
			Position = position;
			PositionBase = position;
			if (arrierePlan != null)
			{
				ArrierePlan = arrierePlan;
				ArrierePlan.Profondeur = -0.0001f;
			}
			if (premierPlan != null)
			{
				PremierPlan = premierPlan;
				PremierPlan.Profondeur = -0.0002f;
			}
			
			// This is the distance for both the outward and the return move. It is the background
			// sprite's TaileSprite.Y when there is a textured background, so a sprite 64 high
			// gives 64, and 100 otherwise.
			float longueur = 100;
			if(arrierePlan != null && arrierePlan.Texture != null)
			{
				longueur = arrierePlan.Texture.TaileSprite.Y;
			}

			this.SetPotentielMouvement(vitesse);
			this.MovingBehavior = new MovingBehavior(this);
			ActionScript script = new ActionScript(true);
			script.Triggers.Add(new TriggerManuelSwitch(true));
			script.AddAction(new MovingActionDirection(direction, MovingBehavior, null, false, new TriggerDistanceMax(this, longueur)));
			script.AddAction(new MovingActionNull(MovingBehavior, new TriggerDuree(tempsAffichage)));
			script.AddAction(new MovingActionDirection(-direction, MovingBehavior, null, false, new TriggerDistanceMax(this, longueur)));
			Actions.Add("Affichage", script);
		}
		public override void Draw(SpriteBatch spriteBatch)
		{
			
			if (IsActive)
			{
				base.Draw(spriteBatch);
			}
		}
		public override void Update(GameTime gameTime, float multiplicateurVitesse)
		{
			if (IsActive)
			{
				base.Update(gameTime, multiplicateurVitesse); 
			}
		}

		/// <summary>
		/// Each showing starts again from PositionBase, wherever the last script left the element.
		/// </summary>
		public void Start()
		{
			IsActive = true;
			Position = PositionBase;
		}
	}
}
