using System.Collections.Generic;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Menus;
using ALRIMEX.Library.Graphisme2D.ScrollingBackgrounds;
using Microsoft.Xna.Framework;
using Xunit;
using static ALRIMEX.Tests.Libraries.IATests;

namespace ALRIMEX.Tests.Libraries
{
    /// <summary>
    /// Menus and scrolling backgrounds of the Graphisme2D library.
    /// </summary>
    public class Graphisme2DTests
    {
        [Fact]
        public void Menu_NaviguePasseLesSeparateursEtNEnvoieQueLesEntreesActives()
        {
            var menu = new Menu(null, new Vector2(100, 40),
                new ElementMenu("Story", new Point(0, 0)),
                new ElementSeparateurMenu(new Point(0, 1), 0, 10),
                new ElementMenu("Unlock", new Point(0, 2), false),
                new ElementMenu("Quit", new Point(0, 3)));
            var commandes = new List<string>();
            menu.Command += (s, e) => commandes.Add(e.Command);

            menu.Down();
            Assert.Equal("Unlock", menu.SelectedElement.Command);
            menu.Ok();
            menu.Down();
            menu.Ok();
            menu.Down();
            Assert.Equal("Quit", menu.SelectedElement.Command);

            menu.DoitBoucler = true;
            menu.Down();
            Assert.Equal("Story", menu.SelectedElement.Command);
            menu.Up();
            Assert.Equal("Quit", menu.SelectedElement.Command);
            Assert.Equal(new[] { "Quit" }, commandes);
        }

        [Fact]
        public void ScrollingObjet_FaitApparaitreLeDecorAuBordEtLeFaitDefiler()
        {
            var fond = new ScrollingBackground(new Rectangle(0, 0, 800, 600)) { VitesseScroll = 100 };
            var texture = new Texture2DSprites(null, new Vector2(20, 20), new Sprite("Arbre"));
            var objet = new ScrollingObjet(texture, 50, 100, PositionBackground.Bas, 0);
            fond.AddOrUpdateComposant("Arbres", objet);
            Assert.Same(objet, fond.Objets["Arbres"]);

            fond.Update(Temps(1000));
            Assert.Single(objet.ObjetsCourants);
            // Spawned on the right edge, then moved by this frame's scroll.
            Assert.Equal(new Vector2(700, 580), objet.ObjetsCourants[0].Position);
            Assert.Equal("Arbre", objet.ObjetsCourants[0].SpriteCourant.Nom);

            fond.Update(Temps(100));
            Assert.Equal(690, objet.ObjetsCourants[0].Position.X, 3);
        }
    }
}
