/*
 * xUnit checks of the Graphisme2D library covering menu navigation, where scrolling decor is
 * placed, how 2D elements link to their parents, text fades and camera zoom. Each test builds its
 * objects directly, passing null where a graphics resource would go. It then drives them with
 * direct calls and with Update calls timed by the shared Temps helper. So the elapsed time per
 * frame is the only input besides those direct calls.
 */
using System.Collections.Generic;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.Graphisme2D.Menus;
using ALRIMEX.Library.Graphisme2D.ScrollingBackgrounds;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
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
            // The separator at (0,1) sits between Story and Unlock. The false argument makes
            // Unlock an entry that can be selected but sends nothing on Ok.
            var menu = new Menu(null, new Vector2(100, 40),
                new ElementMenu("Story", new Point(0, 0)),
                new ElementSeparateurMenu(new Point(0, 1), 0, 10),
                new ElementMenu("Unlock", new Point(0, 2), false),
                new ElementMenu("Quit", new Point(0, 3)));
            var commandes = new List<string>();
            menu.Command += (s, e) => commandes.Add(e.Command);

            // A single Down skips the separator and lands on the inactive Unlock.
            menu.Down();
            Assert.Equal("Unlock", menu.SelectedElement.Command);
            // Ok on the inactive entry raises no Command, so the later Ok on Quit is the only one
            // recorded.
            menu.Ok();
            menu.Down();
            menu.Ok();
            // With looping off, Down on the last entry leaves the selection on Quit.
            menu.Down();
            Assert.Equal("Quit", menu.SelectedElement.Command);

            // Once looping is on, Down from the last entry wraps to the first, and Up from the
            // first wraps back to the last.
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
            // AddOrUpdateComposant stores the object under its key in Objets.
            Assert.Same(objet, fond.Objets["Arbres"]);

            // After one second at 100 pixels per second, X is 800 - 100 = 700, and Y is the bottom
            // edge 600 less the 20-pixel texture height, 580.
            fond.Update(Temps(1000));
            Assert.Single(objet.ObjetsCourants);
            // Spawned on the right edge, then moved by this frame's scroll.
            Assert.Equal(new Vector2(700, 580), objet.ObjetsCourants[0].Position);
            Assert.Equal("Arbre", objet.ObjetsCourants[0].SpriteCourant.Nom);

            // A 100 ms frame scrolls 10 more pixels, taking X from 700 to 690.
            fond.Update(Temps(100));
            Assert.Equal(690, objet.ObjetsCourants[0].Position.X, 3);

            // On a background lower down, layers keep to its bottom edge and to its middle.
            var plusBas = new ScrollingBackground(new Rectangle(0, 100, 800, 600)) { VitesseScroll = 100 };
            var pied = new ScrollingObjet(texture, 50, 100, PositionBackground.Bas, 0);
            var milieu = new ScrollingObjet(texture, 50, 100, PositionBackground.CentreH, 0);
            plusBas.AddOrUpdateComposant("Pied", pied);
            plusBas.AddOrUpdateComposant("Milieu", milieu);
            // The background top is 100. The bottom layer sits at 100 + 600 - 20 = 680, and the
            // centred layer at 100 + 300 - 10 = 390, half the height less half the texture height.
            plusBas.Update(Temps(1000));
            Assert.Equal(680, pied.ObjetsCourants[0].Position.Y);
            Assert.Equal(390, milieu.ObjetsCourants[0].Position.Y);
        }

        [Fact]
        public void Element2D_EnfantLieTourneAvecSonParentEtGardeSaPositionEnChangeantDeParent()
        {
            // Ten 100 ms updates make one second, so VitesseRotation 90 turns the parent to 90
            // degrees. The linked child copies that angle through the parent's Update.
            var parent = new Element2D(new Vector2(100, 0), 0) { VitesseRotation = 90 };
            var lie = new Element2D() { IsDirectionLinkedWithParent = true };
            parent.AddOrUpdateComposant("Lie", lie);
            for (int i = 0; i < 10; i++)
            {
                parent.Update(Temps(100));
            }
            Assert.Equal(90, parent.Angle, 2);
            Assert.Equal(parent.Angle, lie.Angle, 2);
            // Without a parent, the link changes nothing.
            Assert.Equal(new Vector2(1, 0), new Element2D() { IsDirectionLinkedWithParent = true, Direction = new Vector2(1, 0) }.Direction);

            var element = new Element2D(new Vector2(10, 10), 0);
            // SetParent leaves Position at (10,10), even under a parent at (100,0) that has turned
            // 90 degrees.
            element.SetParent(parent);
            Assert.Equal(new Vector2(10, 10), element.Position);

            // A child of another graphic type under the default name does not hide the one asked for.
            var plan = new ScrollingPlan();
            var conteneur = new Element2D();
            conteneur.AddOrUpdateComposant(Element2DGraphique.NomDefault, new Element2DGraphique());
            conteneur.AddOrUpdateComposant("Plan", plan);
            // The lookup goes by type, so the ScrollingPlan added second is found past the
            // Element2DGraphique under the default name.
            Assert.Same(plan, conteneur.GetFirstOrDefaultComposant<ScrollingPlan>());
        }

        [Fact]
        public void Element2DTexte_UnFonduLentVersLOpaqueAvanceQuandMeme()
        {
            // Alpha starts at 0 and reads 10 after ten 33 ms frames, one step per frame, so this
            // slow fade toward opaque does not stay at 0.
            var texte = new Element2DTexte(null, "Essai", new Color(0, 0, 0, 0)) { TempsFade = -10 };
            for (int i = 0; i < 10; i++)
            {
                texte.Update(Temps(33));
            }
            Assert.Equal(10, texte.Couleur.A);
        }

        [Fact]
        public void Camera2D_ZoomSansCentreGardeLeCentreDeLaVueEtUnPointAuHasardEstALEcran()
        {
            // An 800x600 view on a 1600x1200 world starts at (400,300), which centres it: 400 +
            // 800/2 = 800, half the world width.
            var camera = new Camera2D(new Viewport(0, 0, 800, 600), 1600, 1200);
            Assert.Equal(new Vector2(400, 300), camera.Position);
            // After ZoomIn the view spans 800/Zoom pixels, and Position plus half of that still
            // lands on (800,600), so the view's middle is kept.
            camera.ZoomIn();
            Assert.Equal(800, camera.Position.X + 800 / camera.Zoom / 2, 0);
            Assert.Equal(600, camera.Position.Y + 600 / camera.Zoom / 2, 0);

            // Twenty draws check that each returned vector lies within 0..790 and 0..590, the
            // 800x600 viewport less the 10x10 size passed.
            for (int i = 0; i < 20; i++)
            {
                Vector2 point = camera.GetRandomVectorRelatif(new Vector2(10, 10), true);
                Assert.InRange(point.X, 0, 790);
                Assert.InRange(point.Y, 0, 590);
            }
        }
    }
}
