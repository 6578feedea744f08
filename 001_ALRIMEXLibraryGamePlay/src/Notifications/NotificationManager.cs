/*
 * Shows notifications from queues keyed by a position name, with at most one current notification
 * per position. AddNotification appends to a position's queue. Each Update first moves the head of
 * every queue whose slot is empty into that slot, starts it and raises Start. It then updates each
 * current notification that is still active; for one that is no longer active, it raises End and
 * empties the slot. Draw renders the active current notifications in one SpriteBatch batch, which
 * exists only after LoadContent has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.GamePlay.GameElements;
using ALRIMEX.Library.GamePlay.Templates;

namespace ALRIMEX.Library.GamePlay.Notifications
{
    public class NotificationManager : GameElementService
    {
        // Méthodes publiques
        public NotificationManager(NNGame game) : base(game)
        {
                   
        }

        // Evènement
        public event EventHandler<NotificationEventArgs> Start;
        protected virtual void OnStart(NotificationEventArgs e)
        {
            if(Start != null) Start(this, e);
        }
        public event EventHandler<NotificationEventArgs> End;
        protected virtual void OnEnd(NotificationEventArgs e)
        {
            if (End != null) End(this, e);
        }

        // Proprietes
        protected Dictionary<string, List<Notification>> Notifications { get; set; }
        protected Dictionary<string, Notification> NotificationsCourante { get; set; }
        protected SpriteBatch SpriteBatch { get; set; }

        public override void Draw(GameTime gameTime)
        {
            // Nothing is begun on the SpriteBatch while no position exists yet.
            if(NotificationsCourante != null && NotificationsCourante.Count > 0)
            {
                SpriteBatch.Begin();
                foreach(Notification notification in NotificationsCourante.Values)
                {
                    if(notification != null && notification.IsActive)
                    {
                        notification.Draw(SpriteBatch);
                    }
                }
                SpriteBatch.End();
            }
        }
        public override void Update(GameTime gameTime)
        {
            if(Notifications != null && Notifications.Count > 0)
            {
                foreach(KeyValuePair<string, List<Notification>> liste in Notifications)
                {
                    if(liste.Value != null && liste.Value.Count > 0)
                    {
                        // The next one starts only once the slot is empty, that is after the end
                        // loop below has raised End for the finished one.
                        if (NotificationsCourante[liste.Key] == null)
                        {
                            // The notification leaves the queue once it is current, so the queue
                            // holds only waiting ones.
                            NotificationsCourante[liste.Key] = liste.Value[0];
                            NotificationsCourante[liste.Key].Start();
                            OnStart(new NotificationEventArgs(liste.Key, NotificationsCourante[liste.Key]));
                            liste.Value.RemoveAt(0);
                        }
                    }
                }
            }

            if(NotificationsCourante != null)
            {
                // The slots are walked by index because the loop writes into the same dictionary
                // it walks.
                for(int i=0; i < NotificationsCourante.Count; i++)
                {
                    KeyValuePair<string, Notification> pair = NotificationsCourante.ElementAt(i);
                    if(pair.Value != null)
                    {
                        // A notification started above is updated in the same call; one that is
                        // not active right after Start gets its End at once.
                        if(pair.Value.IsActive)
                        {
                            pair.Value.Update(gameTime);
                        }
                        else
                        {
                            OnEnd(new NotificationEventArgs(pair.Key, pair.Value));
                            // Emptying the slot lets the next queued notification start on the
                            // following Update, not this one.
                            NotificationsCourante[pair.Key] = null;
                        }
                    }
                }
            }
            base.Update(gameTime);
        }
        public void AddNotification(string nomPosition, Notification notification)
        {
            if (Notifications == null)
                Notifications = new Dictionary<string, List<Notification>>();
            if (NotificationsCourante == null)
                NotificationsCourante = new Dictionary<string, Notification>();

            // A known position only gets the notification appended to its queue. A new one also
            // gets an empty current slot, which Update relies on when it reads that slot by key.
            if(Notifications.ContainsKey(nomPosition))
            {
                if (Notifications[nomPosition] == null)
                    Notifications[nomPosition] = new List<Notification>();
                Notifications[nomPosition].Add(notification);
            }
            else
            {
                Notifications.Add(nomPosition, new List<Notification>() { notification });
                NotificationsCourante.Add(nomPosition, null);
            }
        }
        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(Game.GraphicsDevice);
        }
    }
}
