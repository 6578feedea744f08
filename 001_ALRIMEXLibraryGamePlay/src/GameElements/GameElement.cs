using Microsoft.Xna.Framework;
namespace ALRIMEX.Library.GamePlay.GameElements
{
    using System;
    using GamePlay.Content;
    using Templates;
    /// <summary>
    /// <para>Game element is the base class for all element of the game which are about game algorithem, AI and Logique.</para>
    /// <para>It can be SoundManager, ViewPort, GameBoardManger, GameAI, ExplosionManager or whatever.</para>
    /// </summary>
    public abstract class GameElement : GameComponent
    {
        /// <summary>
        /// Gets or sets the random
        /// </summary>
        /// <value>The random.</value>
        protected Random Random { get; set; }

        /// <summary>
        /// Gets or sets the game in wich is the called object.
        /// </summary>
        /// <value>The game.</value>
        protected NNGame Game { get; set; }

        /// <summary>
        /// Gets the content manager or null if game is null.
        /// </summary>
        /// <value>The content manager.</value>
        protected ContentManager ContentManager
        {
            get
            {
                // Null-safe so an element built without a game yields no content manager instead
                // of throwing.
                return Game != null ? Game.ContentManager : null;
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether this instance is initialized.</para>
        /// <para>This property work with Initialize() like this :</para>
        /// <block><![CDATA[
        ///    public virtual void Initialize()
        ///    {
        ///        LoadContent();
        ///        base.Initialize();
        ///        IsInitialized = true;
        ///    }
        /// ]]></block>
        /// </summary>
        public bool IsInitialized { get; set; }
        
        ///<summary>
        /// event on object command
        ///</summary>
        public event EventHandler<GameElementEventArgs> Command;
        /// <summary>
        /// Protected method use to call the Command event handler.
        /// </summary>
        /// <param name="e">An GameElementEventArgs which contain that command to execute</param>
        protected virtual void OnCommand(GameElementEventArgs e)
        {
            if (Command != null)
            {
                // Handlers run synchronously on the caller's thread, in subscription order.
                Command(this, e);
            }
        }

        /// <summary>
        /// <para>Constructor takes up a reference to game.</para>
        /// <para>Also creates the random generator.</para>
        /// </summary>
        public GameElement(NNGame game) : base(game)
        {
            Game = game;
            // Each element gets its own generator seeded from the clock, so elements built in the
            // same tick may produce identical sequences.
            Random = new Random();
        }

        /// <summary>
        /// <para>Load content, initialize the component and set IsInitialized to true.</para>
        /// </summary>
        public override void Initialize()
        {
            // Content is loaded before base initialization, so overrides of LoadContent run before
            // any component setup, and IsInitialized only turns true once both have finished.
            LoadContent();
            base.Initialize();
            IsInitialized = true;
        }

        /// <summary>
        /// Called when graphics resources need to be loaded.
        /// Override this method to load any component-specific graphics resources.
        /// </summary>
        protected abstract void LoadContent();

        /// <summary>
        /// Is called automatically when Dispose method is called.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Content is unloaded whether disposing is true or false, so overrides of
            // UnloadContent may also run during finalization.
            UnloadContent();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Virtual method called by Dispose to unload the content of the element.
        /// </summary>
        protected virtual void UnloadContent() { }
    }
}
