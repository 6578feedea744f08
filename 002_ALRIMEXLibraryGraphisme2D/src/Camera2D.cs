/*
 * Tracks a rectangular view over a larger area: Position is the top-left corner of the visible
 * part in area coordinates, and the visible size is the viewport size divided by Zoom. Every pan
 * and zoom ends in Move(float, float), which clamps Position between zero and the area size minus
 * the visible size, then rounds it. UpdateZoom bounds Zoom and then re-centres the view on a
 * chosen point. GetTransformationMatrix and GetVectorRelatif both map an area point p to (p -
 * Position) * Zoom.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ALRIMEX.Library.Graphisme2D
{
    public class Camera2D
    {
        protected Random Random
        {
            get;
            set;
        }
        public float Zoom
        {
            get;
            set;
        }
        public float VitesseBase
        {
            get;
            set;
        }
        public float VitesseZoomBase
        {
            get;
            set;
        }
        public Vector2 Position
        {
            get;
            set;
        }

        protected int LargeurTotal
        {
            get;
            set;
        }
        protected int HauteurTotal
        {
            get;
            set;
        }

        public Viewport ViewPort
        {
            get;
            set;
        }
        public float ZoomMin
        {
            get;
            set;
        }
        public float ZoomMax
        {
            get;
            set;
        }
        public Rectangle RectangleViewPort
        {
            get
            {
                // The origin is Position truncated to int, while the size is the raw viewport
                // size, not divided by Zoom.
                return new Rectangle((int)Position.X, (int)Position.Y, ViewPort.Width, ViewPort.Height);
            }
        }

        public Camera2D(Viewport viewPortVisible, int largeurZone, int hauteurZone) : this(viewPortVisible, largeurZone, hauteurZone, 4, 1.0f, 0.2f, 0.2f, 4)
        {

        }
        public Camera2D(Viewport viewPortVisible, int largeurZone, int hauteurZone, float vitesseBase, float zoom, float vitesseZoomBase, float zoomMin, float zoomMax)
        {
            ViewPort = viewPortVisible;
            LargeurTotal = largeurZone;
            HauteurTotal = hauteurZone;
            VitesseBase = vitesseBase;
            VitesseZoomBase = vitesseZoomBase;
            ZoomMin = zoomMin;
            ZoomMax = zoomMax;
            Zoom = zoom;
            // Centres the visible area in the whole area, so Zoom must be assigned first. For
            // example, area 1600x900, viewport 800x600 and zoom 1 give (400, 150).
            Position = new Vector2(Math.Abs(LargeurTotal - ViewPort.Width / Zoom) / 2, Math.Abs(HauteurTotal - ViewPort.Height / Zoom) / 2);
            Random = new Random();

        }

        public void MoveUp()
        {
            MoveUp(VitesseBase);
        }
        public void MoveUp(float vitesse)
        {
            Move(0, -vitesse);
        }
        public void MoveDown()
        {
            MoveDown(VitesseBase);
        }
        public void MoveDown(float vitesse)
        {
            Move(0, vitesse);
        }
        public void MoveLeft()
        {
            MoveLeft(VitesseBase);
        }
        public void MoveLeft(float vitesse)
        {
            Move(-vitesse, 0);
        }
        public void MoveRight()
        {
            MoveRight(VitesseBase);
        }
        public void MoveRight(float vitesse)
        {
            Move(vitesse, 0);
        }

        public void ZoomIn()
        {
            // The target centre is the middle of the current visible area, so the view zooms
            // around its own centre, subject to the clamping and rounding in Move.
            ZoomIn(VitesseZoomBase, new Vector2(Position.X + ViewPort.Width / Zoom / 2, Position.Y + ViewPort.Height / Zoom / 2));
        }
        public void ZoomIn(float vitesse, Vector2 centreApresZoom)
        {
            UpdateZoom(vitesse, centreApresZoom);
        }
        public void ZoomOut()
        {
            ZoomOut(VitesseZoomBase, new Vector2(Position.X + ViewPort.Width / Zoom / 2, Position.Y + ViewPort.Height / Zoom / 2));

        }
        public void ZoomOut(float vitesse, Vector2 centreApresZoom)
        {
            UpdateZoom(-vitesse, centreApresZoom);

        }

        public void UpdateZoom(float vitesse, Vector2 centreApresZoom)
        {
            float deltaX = (float)ViewPort.Width / LargeurTotal;
            float deltaY = (float)ViewPort.Height / HauteurTotal;
            // The larger viewport-to-area ratio is the smallest zoom at which the visible area
            // still fits inside the area on both axes. For example, viewport 800x600 over area
            // 1600x900 gives 0.5 and about 0.667, so zooming out stops near 0.667, where the
            // visible height is 900.
            float bestDelta = Math.Max(deltaX, deltaY);
            float currentZoom = Zoom;
            Zoom = MathHelper.Clamp(Zoom + vitesse, Math.Max(ZoomMin, bestDelta), ZoomMax);
            // Re-centring is skipped when the clamp left Zoom unchanged, so a zoom request at a
            // limit does not move the view.
            if (Zoom != currentZoom)
            {
                // This is the top-left corner that puts centreApresZoom in the middle of the
                // visible area at the new zoom, and Move then clamps it.
                Vector2 versPosition = centreApresZoom - (new Vector2(ViewPort.Width / Zoom, ViewPort.Height / Zoom) / 2);
                Move(versPosition - Position);
            }
        }

        public void Move(Vector2 deplacement)
        {
            Move(deplacement.X, deplacement.Y);
        }
        public void Move(float deplacementX, float deplacementY)
        {
            // The upper bound is the area size minus the visible size at the current zoom, taken
            // as an absolute value.
            float x = MathHelper.Clamp(Position.X + deplacementX, 0, Math.Abs(LargeurTotal - (ViewPort.Width / Zoom)));
            float y = MathHelper.Clamp(Position.Y + deplacementY, 0, Math.Abs(HauteurTotal - (ViewPort.Height / Zoom)));
            // Math.Round with no mode rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
            Position = new Vector2((float)Math.Round(x, 0), (float)Math.Round(y, 0));
        }

        public Matrix GetTransformationMatrix()
        {
            // Translation comes before scale, so an area point p ends at (p - Position) * Zoom.
            Matrix transformationMatrix = Matrix.CreateTranslation(new Vector3(Vector2.Negate(Position), 0)) * Matrix.CreateScale(Zoom);
            return transformationMatrix;
        }

        /// <summary>
        /// Shifts the camera by the least amount that brings the object's rectangle inside the
        /// visible area. It returns the requested shift, which can differ from the actual one once
        /// Move clamps it. For example, with zoom 1, viewport width 800 and Position.X 100, an
        /// object at X 880 with width 40 ends at 920, so variationX is 20.
        /// </summary>
        public Vector2 MakeVisible(Vector2 position, Vector2 tailleObjet)
        {
            float variationX = 0;
            float variationY = 0;
            // The far edge is tested first, so an object larger than the visible area is aligned
            // on its right or bottom edge.
            if (position.X + tailleObjet.X > (Position.X + (ViewPort.Width / Zoom)))
            {
                variationX = position.X + tailleObjet.X - (Position.X + (ViewPort.Width / Zoom));
            }
            else if (position.X < Position.X)
            {
                variationX = position.X - Position.X;
            }
            if (position.Y + tailleObjet.Y > (Position.Y + (ViewPort.Height / Zoom)))
            {
                variationY = position.Y + tailleObjet.Y - (Position.Y + (ViewPort.Height / Zoom));
            }
            else if (position.Y < Position.Y)
            {
                variationY = position.Y - Position.Y;
            }
            if (variationX != 0 || variationY != 0)
            {
                Move(variationX, variationY);
            }
            return new Vector2(variationX, variationY);

        }

        public Vector2 GetVectorRelatif(Vector2 vector)
        {
            // Converts an area coordinate into a screen coordinate.
            return new Vector2(vector.X - Position.X, vector.Y - Position.Y) * Zoom;
        }
        /// <param name="mustBeInScreen">Si True, l'objet soit dans la camera. Sinon, il sera n'importe où dans la zone</param>
        public Vector2 GetRandomVectorRelatif(Vector2 tailleObjet, bool mustBeInScreen)
        {
            if (mustBeInScreen)
            {
                // The offset picked in the screen-sized rectangle is already a screen position.
                return GetRandomVectorAbsolute(tailleObjet);
            }
            else
            {
                // The upper bound of Random.Next is exclusive. It throws
                // ArgumentOutOfRangeException when the object is larger than the area and the
                // bound turns negative.
                return new Vector2(Random.Next(0, LargeurTotal - (int)(tailleObjet.X)), Random.Next(0, HauteurTotal - (int)(tailleObjet.Y)));
            }
        }
        /// <summary>
        /// The result is an offset within the viewport-sized rectangle, not shifted by Position,
        /// and the same exclusive bound and exception rule apply.
        /// </summary>
        public Vector2 GetRandomVectorAbsolute(Vector2 tailleObjet)
        {
            // Picks an offset within the screen-sized rectangle.
            return new Vector2(Random.Next(0, RectangleViewPort.Width - (int)(tailleObjet.X)), Random.Next(0, RectangleViewPort.Height - (int)(tailleObjet.Y)));
        }
    }
}
