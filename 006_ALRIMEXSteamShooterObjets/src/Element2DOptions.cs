/*
 * Draws an options panel with two volume sliders, music on the upper row and sound effects on the
 * lower, plus two markers cut from one sprite texture, one showing the "Actif" sprite and one the
 * "Inactif" sprite. SelectedElement picks the slider (0 for music, 1 for effects), and
 * SetNextElement moves the active marker onto that slider and the inactive one onto the other,
 * each at a place set by its volume. UpdateValue changes the selected volume, sends it to
 * MediaPlayer or the SoundManager, then calls SetNextElement(0) so the markers follow the new
 * value. A caller's Options object is kept and written to directly.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using Microsoft.Xna.Framework.Media;
using ALRIMEX.Library.GamePlay.Sound;

namespace ALRIMEX.SteamShooter.Objets
{
    /// <summary>
    /// Objet graphique 2D des options
    /// </summary>
    public class Element2DOptions : Element2DGraphique
    {
        #region Propriétés

        /// <summary>
        /// Backed by the component stored under the key "ElementActif", so setting it adds or
        /// replaces that component instead of a field.
        /// </summary>
        protected Element2DGraphique ElementActif
        {
            get
            {
                return GetFirstOrDefaultComposant<Element2DGraphique>("ElementActif");
            }
            set
            {
                AddOrUpdateComposant(
                    "ElementActif",
                    value,
                    null,
                   -0.001f);
            }
        }

        protected Element2DGraphique ElementInactif
        {
            get
            {
                return GetFirstOrDefaultComposant<Element2DGraphique>("ElementInactif");
            }
            set
            {
                AddOrUpdateComposant(
                    "ElementInactif",
                    value,
                    null,
                   -0.001f);
            }
        }

        /// <summary>
        /// 0 means the music slider and 1 the effects slider; SetNextElement keeps it within 0..1.
        /// </summary>
        protected int SelectedElement { get; set; }

        protected SoundManager SoundManager { get; set; }

        /// <summary>
        /// Obtient ou définit les options du jeu
        /// </summary>
        public Options Options { get; set; }
        #endregion

        #region Constructeur

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="Element2DOptions"/>
        /// </summary>
        /// <param name="texture">Texture de l'objet</param>
        /// <param name="position">Position de l'objet en 2D</param>
        /// <param name="profondeur">Profondeur de l'objet en 2D</param>
        /// <param name="textureSelecteur">Texture du sélecteur de l'objet</param>
        /// <param name="soundManager">Manageur de son du jeu</param>
        /// <param name="options">Options du jeu</param>
        public Element2DOptions(Texture2D texture,
            Vector2 position,
            float profondeur,
            Texture2DSprites textureSelecteur,
            SoundManager soundManager,
            Options options)
            : base(texture, position, profondeur)
        {
            // Both markers must exist before SetNextElement(0) at the end of the constructor
            // places them.
            this.ElementActif = new Element2DGraphique(textureSelecteur);
            this.ElementActif.SetSpriteCourant("Actif");
            this.ElementInactif = new Element2DGraphique(textureSelecteur);
            this.ElementInactif.SetSpriteCourant("Inactif");
            this.SoundManager = soundManager;
            // A null options argument gets a fresh Options, so the volume reads below need no null
            // checks.
            if (options == null)
            {
                Options = new Options();
            }
            else
            {
                Options = options;
            }
            SetNextElement(0);
        } 
        #endregion

        #region Méthodes

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            base.Update(gameTime, multiplicateurVitesse);
        }

        /// <summary>
        /// The panel is drawn first, then both markers.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
   	        base.Draw(spriteBatch);
            ElementActif.Draw(spriteBatch);
            ElementInactif.Draw(spriteBatch);
        }

        /// <summary>
        /// The value is an offset added to the selection, then clamped: from 1, SetNextElement(1)
        /// gives 2, which is clamped back to 1, and 0 only redraws. A marker's X is 267 + volume *
        /// 412, so volume 0 gives 267, 0.5 gives 473 and 1 gives 679; the music row is at Y 53 and
        /// the effects row at Y 188.
        /// </summary>
        public void SetNextElement(int value)
        {
            SelectedElement += value;
            if (SelectedElement > 1)
            {
                SelectedElement = 1;
            }
            if (SelectedElement < 0)
            {
                SelectedElement = 0;
            }

            // With effects selected, the markers swap rows: the inactive one goes on the music row
            // and the active one on the effects row.
            if (SelectedElement == 1)
            {
                ElementInactif.SetPosition(new Vector2(267 + Options.VolumeMusique * 412, 53));
                ElementActif.SetPosition(new Vector2(267 + Options.VolumeEffets * 412, 188));
            }
            else
            {
                ElementActif.SetPosition(new Vector2(267 + Options.VolumeMusique * 412, 53));
                ElementInactif.SetPosition(new Vector2(267 + Options.VolumeEffets * 412, 188));
            }
        }

        /// <summary>
        /// Changes the selected volume by difference, clamped to 0..1.
        /// </summary>
        public void UpdateValue(float difference)
        {
            // The new volume is clamped, e.g. 0.95 + 0.1 = 1.05 becomes 1, and -0.05 becomes 0.
            if (SelectedElement == 0)
            {
                Options.VolumeMusique = MathHelper.Clamp(Options.VolumeMusique + difference, 0f, 1f);
                // Music volume goes both to MediaPlayer and to the SoundManager's song volume.
                MediaPlayer.Volume = Options.VolumeMusique;
                SoundManager.VolumeSongs = Options.VolumeMusique;
            }
            else
            {
                Options.VolumeEffets = MathHelper.Clamp(Options.VolumeEffets + difference, 0f, 1f);
                SoundManager.VolumeSoundEffects = Options.VolumeEffets;
                // The "Default" effect plays at the new effects volume right after it is set.
                SoundManager.PlaySoundEffect("Default");
            }
            // Moves the markers to match the new volume without changing the selection.
            SetNextElement(0);
        }
        #endregion
    }
}
