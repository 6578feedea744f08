/*
 * Abstract base for game element components that can be drawn. Subclasses supply Draw with a
 * SpriteBatch and a DrawingParametersName, and the base adds a draw order and a visibility flag
 * whose setters each raise a change event.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.GamePlay.Templates;

namespace ALRIMEX.Library.GamePlay.GameElements
{
    // Element qui peut être dessiné
    public abstract class DrawableGameElementComponent : GameElementComponent
    {
        private int drawOrder;
        private bool visible;

        // Méthodes publiques
        // - Gère le dessin
        public abstract string DrawingParametersName { get;}
        public abstract void Draw(GameTime gameTime, SpriteBatch spriteBatch);
        // - Constructeur
        public DrawableGameElementComponent(NNGame game): base(game)
        {
            
        }

        // Propriétés
        public int DrawOrder
        {
            get { return drawOrder; }
            set
            {
                drawOrder = value;
                // The event fires on every assignment, even when the new value equals the old one.
                OnDrawOrderChanged(new EventArgs());
            }
        }
        public bool IsVisible
        {
            get { return visible; }
            set
            {
                visible = value;
                OnVisibleChanged(new EventArgs());
            }
        }

        // Evènements
        // - Ordre de mise à jour
        public event EventHandler DrawOrderChanged;
        protected void OnDrawOrderChanged(EventArgs e)
        {
            // Handlers of DrawOrderChanged and VisibleChanged run synchronously inside the
            // property setter.
            if (DrawOrderChanged != null) DrawOrderChanged(this, e);
        }

        // - Visible
        public event EventHandler VisibleChanged;
        protected void OnVisibleChanged(EventArgs e)
        {
            if (VisibleChanged != null) VisibleChanged(this, e);
        }
    }
}
