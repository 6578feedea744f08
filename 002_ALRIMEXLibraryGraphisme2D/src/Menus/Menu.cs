/*
 * Draws a grid-based menu and moves a highlighted cell over it, with each ElementMenu placed at an
 * integer grid Point and drawn TailleElement pixels apart. The four direction methods and the
 * SelectElement overloads only change PositionElementCourant. Draw turns that cell into screen
 * coordinates, shrinking separator cells to their own size. Ok then fires the Command event with
 * the chosen element's command string. The selection and disabled overlays are optional: nothing
 * extra is drawn until InitialiseSelection or InitialiseDisabled supplies a texture. Elements
 * stays null until elements are passed to the constructor or added, so every member checks it
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D.Elements;

namespace ALRIMEX.Library.Graphisme2D.Menus
{
    public class Menu: Element2DGraphique
    {
        protected Vector2 TailleElement { get; set; }
        protected List<ElementMenu> Elements { get; set; }

        protected Texture2D TextureSelection { get; set; }
        protected Vector2 PositionSelection { get; set; }
        protected Color CouleurSelection { get; set; }

        protected Texture2D TextureDisabled { get; set; }
        protected float ProfondeurSelection { get; set; }
        protected Vector2 PositionDisabled { get; set; }
        protected Color CouleurDisabled { get; set; }

        public bool CloseOnOk { get; set; }
        public bool DoitBoucler { get; set; }
        protected Point PositionElementCourant { get; set; }
        /// <summary>
        /// Returns whichever element sits on the current cell, separators included, or null when
        /// the list is missing or that cell is empty.
        /// </summary>
        public ElementMenu SelectedElement
        {
            get
            {
                if (this.Elements != null)
                {
                    var element = this.Elements.FirstOrDefault(e => e.Position == this.PositionElementCourant);
                    if (element != null) return element;
                }
                return null;
            }
        }

        public event EventHandler<MenuEventArgs> Command;
        protected void OnCommand(MenuEventArgs e)
        {
            if (this.Command != null)
            {
                this.Command(this, e);
            }
        }

        /// <summary>
        /// The menu starts inactive and draws no overlays until IsActive is set. With no elements
        /// passed, Elements stays null until AddElement is called.
        /// </summary>
        public Menu(Texture2D texture, Vector2 tailleElement, params ElementMenu[] elements) : base(texture)
        {
            this.IsActive = false;
            this.Profondeur = 0.0002f;
            this.TailleElement = tailleElement;

            if(elements != null && elements.Length > 0)
            {
                this.Elements = new List<ElementMenu>();
                this.Elements.AddRange(elements);
                this.PositionElementCourant = Point.Zero;
            }
        }

        public void InitialiseSelection(Texture2D texture, Vector2 positionRelative, Color couleur)
        {
            InitialiseSelection(texture, positionRelative, couleur, false);
        }
        /// <summary>
        /// The selection depth is the menu depth plus 0.0002 when derriereMenu is set, or minus
        /// 0.0002 otherwise. Which of these ends up in front depends on the sort mode of the
        /// SpriteBatch in use.
        /// </summary>
        public void InitialiseSelection(Texture2D texture, Vector2 positionRelative, Color couleur, bool derriereMenu)
        {
            this.TextureSelection = texture;
            this.PositionSelection = positionRelative;
            this.CouleurSelection = couleur;
            this.ProfondeurSelection = derriereMenu ? 0.0002f : -0.0002f;
        }

        public void InitialiseDisabled(Texture2D texture, Vector2 positionRelative, Color couleur)
        {
            this.TextureDisabled = texture;
            this.PositionDisabled = positionRelative;
            this.CouleurDisabled = couleur;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (this.IsActive && this.Elements != null)
            {
                var tailleElementX = Convert.ToInt32(this.TailleElement.X);
                var tailleElementY = Convert.ToInt32(this.TailleElement.Y);
                // TextureDisabled is read as a sheet laid out like the menu grid. For
                // TailleElement (100,30), a disabled element at (1,2) copies source rectangle
                // (100,60,100,30) to Position + PositionDisabled + (100,60), just in front of or
                // behind the menu at depth Profondeur - 0.0001.
                if (this.TextureDisabled != null)
                {
                    foreach (var element in this.Elements)
                    {
                        if (!element.IsEnabled)
                        {
                            spriteBatch.Draw(this.TextureDisabled, new Vector2(this.Position.X + this.PositionDisabled.X + element.Position.X * tailleElementX, this.Position.Y + this.PositionDisabled.Y + element.Position.Y * tailleElementY), new Rectangle(element.Position.X * tailleElementX, element.Position.Y * tailleElementY, tailleElementX, tailleElementY), this.CouleurDisabled, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, this.Profondeur - 0.0001f);
                        }
                    }
                }
                if (this.TextureSelection != null)
                {
                    var sizeSeparateur = Vector2.Zero;
                    // Only separators at or above and at or left of the current cell count. Every
                    // one of them adds its full Largeur and Hauteur, and each separator in the
                    // same column or row replaces one cell step with that size.
                    var separateurs = this.Elements.Where(e => e.Position.X <= PositionElementCourant.X && e.Position.Y <= PositionElementCourant.Y && e is ElementSeparateurMenu);
                    var separateurX = 0;
                    var separateurY = 0;
                    if (separateurs.Any())
                    {
                        sizeSeparateur = new Vector2(separateurs.Sum(e => ((ElementSeparateurMenu)e).Largeur), separateurs.Sum(e => ((ElementSeparateurMenu)e).Hauteur));
                        separateurY = separateurs.Count(e => e.Position.X == PositionElementCourant.X);
                        separateurX = separateurs.Count(e => e.Position.Y == PositionElementCourant.Y);
                    }
                    // Worked case: cell size (100,30), current (0,3), one separator at (0,1) with
                    // Hauteur 10 and Largeur 0. Then separateurY = 1 and separateurX = 0, so the
                    // highlight's Y offset is 10 + (3 - 1) * 30 = 70 instead of 90.
                    spriteBatch.Draw(this.TextureSelection, new Vector2(this.Position.X + this.PositionSelection.X + sizeSeparateur.X + (this.PositionElementCourant.X - separateurX) * tailleElementX, this.Position.Y + this.PositionSelection.Y + sizeSeparateur.Y + (this.PositionElementCourant.Y - separateurY) * tailleElementY), null, this.CouleurSelection, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, this.Profondeur + this.ProfondeurSelection);
                }
            }
            base.Draw(spriteBatch);
        }

        /// <summary>
        /// Adds nothing of its own; navigation happens only through the explicit Up, Down, Left,
        /// Right and Ok calls.
        /// </summary>
        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            base.Update(gameTime, multiplicateurVitesse);
        }

        /// <summary>
        /// Null arguments are ignored. Duplicate positions are not rejected, and lookups by
        /// position then return the first such element in list order.
        /// </summary>
        public void AddElement(ElementMenu element)
        {
            if (element != null)
            {
                if(this.Elements == null)
                {
                    this.Elements = new List<ElementMenu>();
                }
                this.Elements.Add(element);
            }
        }

        public void Clear()
        {
            if(this.Elements != null)
            {
                this.Elements.Clear();
            }
            // Resets the cursor even when Elements is null, so a later AddElement starts at the
            // origin cell.
            this.PositionElementCourant = new Point(0, 0);
        }

        public void Down()
        {
            if(this.Elements != null)
            {
                if(this.Elements.Count > 0)
                {
                    // Picks the nearest row below, and within it the rightmost column not past the
                    // current one. From (2,0) with elements at (0,1), (1,1) and (3,1), the cursor
                    // lands on (1,1). Separators are never chosen.
                    var listeElementsOrdonnes = this.Elements.Where(e => e.Position.Y > PositionElementCourant.Y && e.Position.X <= PositionElementCourant.X && !(e is ElementSeparateurMenu)).OrderBy(e => e.Position.Y).ThenByDescending(e => e.Position.X);
                    if (listeElementsOrdonnes.Any())
                    {
                        this.PositionElementCourant = listeElementsOrdonnes.First().Position;
                    }
                    else
                    {
                        if (this.DoitBoucler)
                        {
                            // Wrapping jumps to the topmost element whose column is at most the
                            // current one. Stable ordering breaks ties by list order, and the
                            // current element itself can be chosen if it is the only candidate.
                            var listeElementsApresCourant = this.Elements.Where(e => e.Position.X <= PositionElementCourant.X && !(e is ElementSeparateurMenu)).OrderBy(e => e.Position.Y);
                            if (listeElementsApresCourant.Any())
                            {
                                PositionElementCourant = listeElementsApresCourant.First().Position;
                            }
                        }
                    }
                }
            }
        }

        public void Up()
        {
            if(this.Elements != null)
            {
                if(this.Elements.Count > 0)
                {
                    // Mirror of Down: nearest row above, rightmost column not past the current
                    // one. Wrapping goes to the bottommost row.
                    var listeElementsOrdonnes = this.Elements.Where(e => e.Position.Y < PositionElementCourant.Y && e.Position.X <= PositionElementCourant.X && !(e is ElementSeparateurMenu)).OrderByDescending(e => e.Position.Y).ThenByDescending(e => e.Position.X);
                    if (listeElementsOrdonnes.Any())
                    {
                        this.PositionElementCourant = listeElementsOrdonnes.First().Position;
                    }
                    else
                    {
                        if (this.DoitBoucler)
                        {
                            var listeElementsApresCourant = this.Elements.Where(e => e.Position.X <= PositionElementCourant.X && !(e is ElementSeparateurMenu)).OrderByDescending(e => e.Position.Y);
                            if (listeElementsApresCourant.Any())
                            {
                                PositionElementCourant = listeElementsApresCourant.First().Position;
                            }
                        }
                    }
                }
            }
        }

        public void Right()
        {
            if(this.Elements != null)
            {
                if(this.Elements.Count > 0)
                {
                    // Picks the nearest column to the right, and within it the topmost row at or
                    // below the current row, so cells above the current row are never reached by
                    // moving right.
                    var listeElementsOrdonnes = this.Elements.Where(e => e.Position.X > PositionElementCourant.X && e.Position.Y >= PositionElementCourant.Y && !(e is ElementSeparateurMenu)).OrderBy(e => e.Position.X).ThenBy(e => e.Position.Y);
                    if (listeElementsOrdonnes.Any())
                    {
                        this.PositionElementCourant = listeElementsOrdonnes.First().Position;
                    }
                    else
                    {
                        if (this.DoitBoucler)
                        {
                            // Wrapping goes to the leftmost column among rows at or below the
                            // current one.
                            var listeElementsApresCourant = this.Elements.Where(e => e.Position.Y >= PositionElementCourant.Y && !(e is ElementSeparateurMenu)).OrderBy(e => e.Position.X);
                            if (listeElementsApresCourant.Any())
                            {
                                PositionElementCourant = listeElementsApresCourant.First().Position;
                            }
                        }
                    }
                }
            }
        }

        public void Left()
        {
            if(this.Elements != null)
            {
                if(this.Elements.Count > 0)
                {
                    // Picks the nearest column to the left, and within it the lowest row at or
                    // above the current row. Wrapping instead goes to the rightmost column among
                    // those rows.
                    var listeElementsOrdonnes = this.Elements.Where(e => e.Position.X < PositionElementCourant.X && e.Position.Y <= PositionElementCourant.Y && !(e is ElementSeparateurMenu)).OrderByDescending(e => e.Position.X).ThenByDescending(e => e.Position.Y);
                    if (listeElementsOrdonnes.Any())
                    {
                        this.PositionElementCourant = listeElementsOrdonnes.First().Position;
                    }
                    else
                    {
                        if (this.DoitBoucler)
                        {
                            var listeElementsApresCourant = this.Elements.Where(e => e.Position.Y <= PositionElementCourant.Y && !(e is ElementSeparateurMenu)).OrderByDescending(e => e.Position.X);
                            if (listeElementsApresCourant.Any())
                            {
                                PositionElementCourant = listeElementsApresCourant.First().Position;
                            }
                        }
                    }
                }
            }
        }

        public void Ok()
        {
            if(this.Elements != null)
            {
                if(this.Elements.Count >0)
                {
                    // Separators and disabled elements do nothing here. Handlers run before
                    // CloseOnOk deactivates the menu, so they still see it active.
                    var element = this.Elements.FirstOrDefault(e => e.Position == this.PositionElementCourant && !(e is ElementSeparateurMenu));
                    if(element != null)
                    {
                        if (element.IsEnabled)
                        {
                            this.OnCommand(new MenuEventArgs(element.Command));
                            if (this.CloseOnOk)
                            {
                                this.Close();
                            }
                        }
                    }
                }
            }
        }

        public void Close()
        {
            this.IsActive = false;
        }

        public void ResetPosition()
        {
            if(this.Elements != null)
            {
                if(this.Elements.Count > 0)
                {
                    // Goes to the leftmost element of the topmost row. Unlike the direction
                    // methods, this lookup does not skip separators.
                    var listeElementsOrdonnes = this.Elements.Where(e => e.Position.Y == this.Elements.Min(e1 => e1.Position.Y)).OrderBy(e2 => e2.Position.X);
                    if (listeElementsOrdonnes.Any())
                    {
                        this.PositionElementCourant = listeElementsOrdonnes.First().Position;
                    }
                }
            }
        }

        public ElementMenu GetElementAt(Point positionElement)
        {
            if (this.Elements != null)
            {
                if(this.Elements.Count > 0)
                {
                    // When several elements share the point, the first in list order is returned;
                    // an empty or missing list gives null.
                    var listeElementsOrdonnes = this.Elements.Where(e => e.Position.X == positionElement.X && e.Position.Y == positionElement.Y);
                    if (listeElementsOrdonnes.Any())
                    {
                        return listeElementsOrdonnes.First();
                    }
                }
            }
            return null;
        }

        public void SelectElement(Point positionElement)
        {
            var element = GetElementAt(positionElement);
            if (element != null)
            {
                this.PositionElementCourant = element.Position;
            }
        }

        public void SelectElement(ElementMenu element)
        {
            // Only an element already held in Elements moves the cursor; anything else leaves the
            // selection unchanged.
            if (this.Elements != null && this.Elements.Contains(element))
            {
                this.PositionElementCourant = element.Position;
            }
        }

        public void SelectElement(string command)
        {
            if (this.Elements != null)
            {
                // SingleOrDefault throws InvalidOperationException when more than one element has
                // the same command. An unknown command leaves the selection unchanged.
                var element = this.Elements.SingleOrDefault(e => e.Command == command);
                if (element != null)
                {
                    this.PositionElementCourant = element.Position;
                }
            }
        }

        /// <summary>
        /// Does nothing when no element occupies that cell, because Enable(ElementMenu) ignores
        /// null.
        /// </summary>
        public void Enable(Point positionElement)
        {
            Enable(GetElementAt(positionElement));
        }
        public void Enable(ElementMenu element)
        {
            if (element != null)
            {
                element.IsEnabled = true;
            }
        }

        /// <summary>
        /// An empty cell is ignored. A disabled element can still be highlighted, but Ok skips it,
        /// and Draw overlays TextureDisabled on it when that texture is set.
        /// </summary>
        public void Disable(Point positionElement)
        {
            Disable(GetElementAt(positionElement));
        }
        public void Disable(ElementMenu element)
        {
            if (element != null)
            {
                element.IsEnabled = false;
            }
        }
    }
}
