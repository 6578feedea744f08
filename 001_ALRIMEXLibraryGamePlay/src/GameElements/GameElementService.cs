using Microsoft.Xna.Framework;
namespace ALRIMEX.Library.GamePlay.GameElements
{
    using Templates;
    /// <summary>
    /// <para>Game service which have visual component.</para>
    /// <para>I UI development we use element who are independant on some places in game. They use Draw() to draw thier particular element.</para>
    /// <example>For AI :
    /// <block><![CDATA[
    ///     public class UtilityAI : GameElementService
    ///     {
    ///         public override void Draw(GameTime gameTime)
    ///         {
    ///         }
    ///     }
    /// ]]></block>
    /// </example>
    /// </summary>
    public abstract class GameElementService : GameElement
    {
        /// <summary>
        /// Initialize a new instance of GameElementService class.
        /// </summary>
        /// <param name="game"></param>
        public GameElementService(NNGame game) : base(game) { }
        /// <summary>
        /// Draws the element.
        /// </summary>
        /// <param name="gameTime"></param>
        public abstract void Draw(GameTime gameTime);
    }
}
