/*
 * Shows achievement notifications. LoadContent registers the background and success sprite
 * textures under "Success", and CreateNotification builds each notification from those names. Its
 * own Draw does nothing.
 */
using System;
using ALRIMEX.Library.GamePlay.Success;
using ALRIMEX.Library.GamePlay.Templates;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.SteamShooter.Objets;
using ALRIMEX.Library.GamePlay.Notifications;

namespace ALRIMEX.SteamShooter.Process
{
    public class SuccessProcessor : SuccessManager
    {
        public SuccessProcessor(NNGame game): base(game){}

        public override Notification CreateNotification()
        {
            Element2DGraphique fond = new Element2DGraphique(ContentManager.Get<Texture2D>("NotificationBackground"));

            SuccesDrawable element= new SuccesDrawable(ContentManager.Get<Texture2DSprites>("Success"),  
                new Vector2(30,15), null, Vector2.Zero,
                null, Vector2.Zero, ContentManager.Get<SpriteFont>("Arial20"), new Vector2(150,57));

            // Lasts two seconds and starts horizontally centred, one background height above the
            // screen. For example, a 1280-wide screen with a 400-wide background gives x = 440.
            return new Notification(TimeSpan.FromSeconds(2), new Vector2(0, 1), 160, new Vector2((Global.ScreenWidth - fond.Texture.TaileSprite.X) / 2, -fond.Texture.TaileSprite.Y), fond, element);
        }

        public override void Draw(GameTime gameTime)
        {
        }

        protected override void LoadContent()
        {
            ContentManager.Get<Texture2D>("Success", @".\Success\NotificationBackground.t2d");
            ContentManager.Get<Texture2DSprites>("Success", @".\Success\Success.t2ds");         
        }
    }
}
