/*
 * Runs an upgrade screen where the player spends a balance to raise six ship stats, each capped at
 * level 5. Initialise copies levels and balance from a Partie into paired fields, the Base value
 * and the current value, and draws gauges onto the background element. Left/right input then moves
 * the selected stat up or down, charging or refunding the cost from GetUpgradeCost. Ok writes the
 * current values back into the Partie, queues it for saving and switches to the "Carte" state,
 * while Cancel switches state without touching the Partie. Initialise needs ElementFond and
 * TextureJaugeUpgrade, so it must run after Initialize.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.GamePlay.GameElements;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.Graphisme2D.Menus;
using ALRIMEX.SteamShooter.Objets;
using ALRIMEX.Library.Input;
using ALRIMEX.Library.Graphisme2D;

namespace ALRIMEX.SteamShooter.Process
{
    public class UpgradeProcessor : DrawableGameElementComponent
    {
        public override string DrawingParametersName
        {
            get { return "Transparent"; }
        }

        /// <summary>
        /// Serves as the background and also owns the gauge segments as named child components:
        /// "Vert*" names for levels owned on entry and "Jaune*" names for the levels currently
        /// chosen.
        /// </summary>
        protected Element2DGraphique ElementFond { get; set; }
        protected Menu MenuUpgrade { get; set; }
        protected Texture2DSprites TextureJaugeUpgrade { get; set; }

        /// <summary>
        /// Each stat has a pair: the Base value is the level read from the Partie and is the floor
        /// the player cannot go below during this visit, and the plain value is the level chosen so
        /// far. The same rule holds for every pair below.
        /// </summary>
        protected Int32 NiveauArme1Base { get; set; }
        protected Int32 NiveauArme1 { get; set; }

        protected Int32 NiveauSpeArme1Base { get; set; }
        protected Int32 NiveauSpeArme1 { get; set; }

        protected Int32 NiveauArme2Base { get; set; }
        protected Int32 NiveauArme2 { get; set; }

        protected Int32 NiveauSpeArme2Base { get; set; }
        protected Int32 NiveauSpeArme2 { get; set; }

        protected Int32 NiveauBoucliersBase { get; set; }
        protected Int32 NiveauBoucliers { get; set; }

        protected Int32 NiveauEnergieBase { get; set; }
        protected Int32 NiveauEnergie { get; set; }

        /// <summary>
        /// The balance left to spend. It drops when a level is raised and grows back by the same
        /// step's cost when a level is lowered.
        /// </summary>
        protected Int32 PollenDispo { get; set; }

        public UpgradeProcessor(ALRIMEX.Library.GamePlay.Templates.NNGame game)
            : base(game)
        {
        }

        protected override void LoadContent()
        {
            // Registers the textures in the Upgrade image folder and the gauge sprite sheet, so
            // Initialize and Draw can fetch assets by short name.
            ContentManager.GetDirectory<Texture2D>("Upgrade", @"Images\Upgrade", "*.t2d");
            ContentManager.Get<Texture2DSprites>("Upgrade", @"Images\Upgrade\JaugeUpgradeDevices01.t2ds");
        }

        public override void Initialize()
        {
            base.Initialize();

            ElementFond = new Element2DGraphique(ContentManager.Get<Texture2D>("BackGround01"));
            // The gauge segments are added with depth offsets of -0.28f for yellow and -0.3f for
            // green, so the two overlapping sets sit at different depths relative to this
            // background.
            ElementFond.Profondeur = 0.9f;

            TextureJaugeUpgrade = ContentManager.Get<Texture2DSprites>("JaugeUpgradeDevices01");

            // Rows use grid points 0 to 7 in one column, with separators on rows 2 and 5. Each
            // command string must match a case in InputManager_InputCommandDown exactly, including
            // the lowercase h in "Spehoming", or left/right does nothing on that row.
            MenuUpgrade = new Menu(
                ContentManager.Get<Texture2D>("BackGroundTexts01"),
                new Vector2(213, 36),
                new ElementMenu("PowerMulti", new Point(0, 0)),
                new ElementMenu("SpeMulti", new Point(0, 1)),
                new ElementSeparateurMenu(new Point(0, 2), 0, 78),
                new ElementMenu("PowerHoming", new Point(0, 3)),
                new ElementMenu("Spehoming", new Point(0, 4)),
                new ElementSeparateurMenu(new Point(0, 5), 0, 78),
                new ElementMenu("Boucliers", new Point(0, 6)),
                new ElementMenu("EnergieDepart", new Point(0, 7)));
            
            MenuUpgrade.InitialiseSelection(ContentManager.Get<Texture2D>("Selector01"), new Vector2(20, 51), Color.White, true);
            MenuUpgrade.IsActive = true;
            MenuUpgrade.SetPosition(new Vector2(430, 137), 0.8f);
            MenuUpgrade.DoitBoucler = true;
            MenuUpgrade.CloseOnOk = false;

            MenuUpgrade.Command += new EventHandler<MenuEventArgs>(MenuUpgrade_Command);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Keeps the menu's own state ticking each frame. Moving the selection is driven from
            // the input handler through Up and Down.
            MenuUpgrade.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            ElementFond.Draw(spriteBatch);
            MenuUpgrade.Draw(spriteBatch);

            // Draws the remaining balance in the top-right corner in a blue tint.
            spriteBatch.DrawString(ContentManager.Get<SpriteFont>("Arial28"), PollenDispo.ToString(), new Vector2(940, 90), new Color(25, 174, 241));

            // A cost line appears only while a stat is below the cap of 5, and it shows the price
            // of the next level. For example, NiveauArme1 = 2 shows 130 + 2 * 14 = 158.
            if (NiveauArme1 < 5)
                spriteBatch.DrawString(ContentManager.Get<SpriteFont>("Arial10"), "Upgrade cost : " + GetUpgradeCost("NiveauArme1", NiveauArme1).ToString(), new Vector2(680, 197), Color.White);
            if (NiveauSpeArme1 < 5)
                spriteBatch.DrawString(ContentManager.Get<SpriteFont>("Arial10"), "Upgrade cost : " + GetUpgradeCost("NiveauSpeArme1", NiveauSpeArme1).ToString(), new Vector2(680, 233), Color.White);
            if (NiveauArme2 < 5)
                spriteBatch.DrawString(ContentManager.Get<SpriteFont>("Arial10"), "Upgrade cost : " + GetUpgradeCost("NiveauArme2", NiveauArme2).ToString(), new Vector2(680, 347), Color.White);
            if (NiveauSpeArme2 < 5)
                spriteBatch.DrawString(ContentManager.Get<SpriteFont>("Arial10"), "Upgrade cost : " + GetUpgradeCost("NiveauSpeArme2", NiveauSpeArme2).ToString(), new Vector2(680, 384), Color.White);
            if (NiveauBoucliers < 5)
                spriteBatch.DrawString(ContentManager.Get<SpriteFont>("Arial10"), "Upgrade cost : " + GetUpgradeCost("NiveauBoucliers", NiveauBoucliers).ToString(), new Vector2(680, 497), Color.White);
            if (NiveauEnergie < 5)
                spriteBatch.DrawString(ContentManager.Get<SpriteFont>("Arial10"), "Upgrade cost : " + GetUpgradeCost("NiveauEnergie", NiveauEnergie).ToString(), new Vector2(680, 533), Color.White);
        }

        protected override void InputManager_InputCommandDown(object sender, InputCommandEventArgs e)
        {
            Partie partie;

            switch (e.Command)
            {
                case "UpDownMenu": 
                    // A negative axis value moves the selection up and any other value moves it
                    // down.
                    if (e.Value < 0)
                        MenuUpgrade.Up();
                    else
                        MenuUpgrade.Down();
                    break;
                case "LeftRightMenu": 
                    // +1 asks for a raise and -1 for a lower, and the same sign is applied to the
                    // cost below.
                    Int32 ajout = 1;
                    if (e.Value < 0)
                        ajout = -1;
                    
                    Int32 cout = 0;

                    switch (MenuUpgrade.SelectedElement.Command)
                    {
                        case "PowerMulti":
                            // A raise from level n costs the step priced at n. A lower from n
                            // refunds the step priced at n - 1, the one paid to reach n, so a
                            // raise followed by a lower nets zero. For example, at level 3 a raise
                            // costs 130 + 3 * 14 = 172, and lowering from 4 gives cout = -172,
                            // which the subtraction adds back to the balance.
                            cout = ajout * GetUpgradeCost("NiveauArme1", ((ajout >= 0) ? NiveauArme1 : NiveauArme1 - 1));
                            // The move is applied only if the new level stays at or above the
                            // entry level, stays at most 5, and the signed cost does not exceed
                            // the balance. Otherwise nothing changes.
                            if (NiveauArme1 + ajout >= NiveauArme1Base && NiveauArme1 + ajout < 6 && cout <= PollenDispo)
                            {
                                PollenDispo -= cout;
                                NiveauArme1 += ajout;
                            }
                            break;
                        case "SpeMulti":
                            cout = ajout * GetUpgradeCost("NiveauSpeArme1", ((ajout >= 0) ? NiveauSpeArme1 : NiveauSpeArme1 - 1));
                            if (NiveauSpeArme1 + ajout >= NiveauSpeArme1Base && NiveauSpeArme1 + ajout < 6 && cout <= PollenDispo)
                            {
                                PollenDispo -= cout;
                                NiveauSpeArme1 += ajout;
                            }
                            break;
                        case "PowerHoming":
                            cout = ajout * GetUpgradeCost("NiveauArme2", ((ajout >= 0) ? NiveauArme2 : NiveauArme2 - 1));
                            if (NiveauArme2 + ajout >= NiveauArme2Base && NiveauArme2 + ajout < 6 && cout <= PollenDispo)
                            {
                                PollenDispo -= cout;
                                NiveauArme2 += ajout;
                            }
                            break;
                        case "Spehoming":
                            cout = ajout * GetUpgradeCost("NiveauSpeArme2", ((ajout >= 0) ? NiveauSpeArme2 : NiveauSpeArme2 - 1));
                            if (NiveauSpeArme2 + ajout >= NiveauSpeArme2Base && NiveauSpeArme2 + ajout < 6 && cout <= PollenDispo)
                            {
                                PollenDispo -= cout;
                                NiveauSpeArme2 += ajout;
                            }
                            break;
                        case "Boucliers":
                            cout = ajout * GetUpgradeCost("NiveauBoucliers", ((ajout >= 0) ? NiveauBoucliers : NiveauBoucliers - 1));
                            if (NiveauBoucliers + ajout >= NiveauBoucliersBase && NiveauBoucliers + ajout < 6 && cout <= PollenDispo)
                            {
                                PollenDispo -= cout;
                                NiveauBoucliers += ajout;
                            }
                            break;
                        case "EnergieDepart":
                            cout = ajout * GetUpgradeCost("NiveauEnergie", ((ajout >= 0) ? NiveauEnergie : NiveauEnergie - 1));
                            if (NiveauEnergie + ajout >= NiveauEnergieBase && NiveauEnergie + ajout < 6 && cout <= PollenDispo)
                            {
                                PollenDispo -= cout;
                                NiveauEnergie += ajout;
                            }
                            break;
                    }

                    // Rebuilds the yellow gauges after every left/right press, even when the move
                    // was refused.
                    UpdateValeurs();
                        
                    break;
                // Leaves the Partie untouched, so levels and balance changed on this screen are
                // not carried into the game state.
                case "Cancel": Game.GameComponentManager.SetState("Carte");
                    break;
                case "Ok":
                    // Copies the choices into the Partie: Arme1 maps to the Multi fields and Arme2
                    // to the Home fields. It then adds the Partie to the save before switching
                    // back to the map state.
                    partie = Game.GetObjet<Partie>();
                    partie.NiveauArmeMulti = NiveauArme1;
                    partie.NiveauSpeArmeMulti = NiveauSpeArme1;
                    partie.NiveauArmeHome = NiveauArme2;
                    partie.NiveauSpeArmeHome = NiveauSpeArme2;
                    partie.NiveauBoucliers = NiveauBoucliers;
                    partie.NiveauEnergie = NiveauEnergie;
                    partie.Pollens = PollenDispo;

                    Game.StorageManager.AddToSave(partie);

                    Game.GameComponentManager.SetState("Carte"); 
                    break;
            }
        }

        protected override void InputManager_InputCommandUp(object sender, InputCommandEventArgs e)
        {
        }

        protected override void InputManager_VectorCommand(object sender, VectorCommandEventArgs e)
        {
        }

        /// <summary>
        /// Prices a step as a base plus a per-level increment, keyed by stat field name: both
        /// weapons cost 130 + 14n, both specials 100 + 8n, shields 80 + 8n and energy 70 + 7n. Any
        /// other name falls back to 100 + 10n. For example, energy at level 4 costs 70 + 28 = 98.
        /// </summary>
        protected Int32 GetUpgradeCost(String element, Int32 niveau)
        {
            switch (element)
            {
                case "NiveauArme1": return 130 + niveau * 14;
                case "NiveauSpeArme1": return 100 + niveau * 8;
                case "NiveauArme2": return 130 + niveau * 14;
                case "NiveauSpeArme2": return 100 + niveau * 8;
                case "NiveauBoucliers": return 80 + niveau * 8;
                case "NiveauEnergie": return 70 + niveau * 7;
                default: return 100 + niveau * 10;
            }
        }

        protected void UpdateValeurs()
        {
            // Clearing every yellow segment first means a lowered level loses its surplus
            // segments. AddOrUpdateComposant alone would leave the higher-index names in place.
            ElementFond.RemoveComposantLike("Jaune*");

            // Adds one segment per level, spaced 41 pixels apart from x = 815 on that stat's row.
            // For example, level 3 puts segments at x = 815, 856 and 897.
            for (Int32 i = 0; i < NiveauArme1; i++)
            {
                Element2DGraphique element = new Element2DGraphique(TextureJaugeUpgrade);
                element.SetSpriteCourant("Jaune");

                ElementFond.AddOrUpdateComposant("JauneArme1" + i.ToString(), element, new Vector2(815 + i * 41, 185), -0.28f);
            }

            for (Int32 i = 0; i < NiveauSpeArme1; i++)
            {
                Element2DGraphique element = new Element2DGraphique(TextureJaugeUpgrade);
                element.SetSpriteCourant("Jaune");

                ElementFond.AddOrUpdateComposant("JauneSpeArme1" + i.ToString(), element, new Vector2(815 + i * 41, 226), -0.28f);
            }

            for (Int32 i = 0; i < NiveauArme2; i++)
            {
                Element2DGraphique element = new Element2DGraphique(TextureJaugeUpgrade);
                element.SetSpriteCourant("Jaune");

                ElementFond.AddOrUpdateComposant("JauneArme2" + i.ToString(), element, new Vector2(815 + i * 41, 335), -0.28f);
            }

            for (Int32 i = 0; i < NiveauSpeArme2; i++)
            {
                Element2DGraphique element = new Element2DGraphique(TextureJaugeUpgrade);
                element.SetSpriteCourant("Jaune");

                ElementFond.AddOrUpdateComposant("JauneSpeArme2" + i.ToString(), element, new Vector2(815 + i * 41, 376), -0.28f);
            }

            for (Int32 i = 0; i < NiveauBoucliers; i++)
            {
                Element2DGraphique element = new Element2DGraphique(TextureJaugeUpgrade);
                element.SetSpriteCourant("Jaune");

                ElementFond.AddOrUpdateComposant("JauneBoucliers" + i.ToString(), element, new Vector2(815 + i * 41, 485), -0.28f);
            }

            for (Int32 i = 0; i < NiveauEnergie; i++)
            {
                Element2DGraphique element = new Element2DGraphique(TextureJaugeUpgrade);
                element.SetSpriteCourant("Jaune");

                ElementFond.AddOrUpdateComposant("JauneEnergieDepart" + i.ToString(), element, new Vector2(815 + i * 41, 526), -0.28f);
            }
        }

        /// <summary>
        /// Starts both the entry levels and the chosen levels at the Partie's values, so the player
        /// begins with nothing to refund. It then redraws the green gauges for the entry levels and
        /// the yellow ones for the chosen levels.
        /// </summary>
        public void Initialise(Partie partie)
        {
            PollenDispo = partie.Pollens;
            
            NiveauArme1Base = partie.NiveauArmeMulti;
            NiveauSpeArme1Base = partie.NiveauSpeArmeMulti;
            NiveauArme2Base = partie.NiveauArmeHome;
            NiveauSpeArme2Base = partie.NiveauSpeArmeHome;
            NiveauBoucliersBase = partie.NiveauBoucliers;
            NiveauEnergieBase = partie.NiveauEnergie;

            NiveauArme1 = partie.NiveauArmeMulti;
            NiveauSpeArme1 = partie.NiveauSpeArmeMulti;
            NiveauArme2 = partie.NiveauArmeHome;
            NiveauSpeArme2 = partie.NiveauSpeArmeHome;
            NiveauBoucliers = partie.NiveauBoucliers;
            NiveauEnergie = partie.NiveauEnergie;

            // Removing the old green segments first keeps a previous visit's higher levels from
            // lingering on screen.
            ElementFond.RemoveComposantLike("Vert*");

            for (Int32 i = 0; i < NiveauArme1Base; i++)
            {
                // Green segments keep the sheet's default sprite, because SetSpriteCourant is not
                // called. They sit at the same positions as the yellow ones, so the depth offset
                // decides how they stack.
                ElementFond.AddOrUpdateComposant("VertArme1" + i.ToString(), new Element2DGraphique(TextureJaugeUpgrade), new Vector2(815 + i * 41, 185), -0.3f);
            }

            for (Int32 i = 0; i < NiveauSpeArme1Base; i++)
            {
                ElementFond.AddOrUpdateComposant("VertSpeArme1" + i.ToString(), new Element2DGraphique(TextureJaugeUpgrade), new Vector2(815 + i * 41, 226), -0.3f);
            }

            for (Int32 i = 0; i < NiveauArme2Base; i++)
            {
                ElementFond.AddOrUpdateComposant("VertArme2" + i.ToString(), new Element2DGraphique(TextureJaugeUpgrade), new Vector2(815 + i * 41, 335), -0.3f);
            }

            for (Int32 i = 0; i < NiveauSpeArme2Base; i++)
            {
                ElementFond.AddOrUpdateComposant("VertSpeArme2" + i.ToString(), new Element2DGraphique(TextureJaugeUpgrade), new Vector2(815 + i * 41, 376), -0.3f);
            }

            for (Int32 i = 0; i < NiveauBoucliersBase; i++)
            {
                ElementFond.AddOrUpdateComposant("VertBoucliers" + i.ToString(), new Element2DGraphique(TextureJaugeUpgrade), new Vector2(815 + i * 41, 485), -0.3f);
            }

            for (Int32 i = 0; i < NiveauEnergieBase; i++)
            {
                ElementFond.AddOrUpdateComposant("VertEnergieDepart" + i.ToString(), new Element2DGraphique(TextureJaugeUpgrade), new Vector2(815 + i * 41, 526), -0.3f);
            }

            // The chosen levels equal the entry levels at this point, so the yellow gauges start
            // out matching the green ones.
            UpdateValeurs();
        }

        private void MenuUpgrade_Command(object sender, MenuEventArgs e)
        {

        }
    }
}
