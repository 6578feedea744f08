/*
 * Base condition for TriggeredAction: subclasses report IsTriggered, and Update and Reinitialise
 * do nothing unless overridden.
 */
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Triggers
{
    public abstract class Trigger
    {
        public abstract bool IsTriggered { get; }

        public Trigger()
        {

        }

        public virtual void Reinitialise()
        {

        }

        public virtual void Update(GameTime gameTime)
        {

        }
    }
}
