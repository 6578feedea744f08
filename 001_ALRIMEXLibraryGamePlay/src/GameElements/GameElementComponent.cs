namespace ALRIMEX.Library.GamePlay.GameElements
{
    using Input;
    using ALRIMEX.Library.GamePlay.Templates;
    /// <summary>
    /// <para>Game element as Component, some element have function on state as Power On and Power Off or in case of games activated and started.</para>
    /// <para>Some element like input (controller of the game) have to take care of state change.</para>
    /// </summary>
    public abstract class GameElementComponent : GameElement
    {
        /// <summary>
        /// Handler of the InputCommandDown event of the input manager, subscribed by AddInputHandler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected abstract void InputManager_InputCommandDown(object sender, InputCommandEventArgs e);
        /// <summary>
        /// Handler of the InputCommandUp event of the input manager, subscribed by AddInputHandler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected abstract void InputManager_InputCommandUp(object sender, InputCommandEventArgs e);
        /// <summary>
        /// Handler of the VectorCommand event of the input manager, subscribed by AddInputHandler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected abstract void InputManager_VectorCommand(object sender, VectorCommandEventArgs e);

        /// <summary>
        /// Constructor instanciate object
        /// </summary>
        /// <param name="game"></param>
        public GameElementComponent(NNGame game) : base(game) { }

        /// <summary>
        /// Add event handler for input.
        /// </summary>
        public void AddInputHandler(InputManager inputManager)
        {
            // Calling this twice subscribes the handlers twice, so each input event would then
            // reach the element twice.
            inputManager.InputCommandDown += InputManager_InputCommandDown;
            inputManager.InputCommandUp += InputManager_InputCommandUp;
            inputManager.VectorCommand += InputManager_VectorCommand;
            inputManager.Connected += new System.EventHandler<InputEventArgs>(InputManager_Connected);
            inputManager.Disconnected += new System.EventHandler<InputEventArgs>(InputManager_Disconnected);
        }

        /// <summary>
        /// Remove event handler for input.
        /// </summary>
        public void RemoveInputHandler(InputManager inputManager)
        {
            inputManager.InputCommandDown -= InputManager_InputCommandDown;
            inputManager.InputCommandUp -= InputManager_InputCommandUp;
            inputManager.VectorCommand -= InputManager_VectorCommand;
            // A new delegate wrapping the same method and target still unsubscribes, because
            // delegates with the same target and method compare equal.
            inputManager.Connected -= new System.EventHandler<InputEventArgs>(InputManager_Connected);
            inputManager.Disconnected -= new System.EventHandler<InputEventArgs>(InputManager_Disconnected);
        }

        #region VirtualMethod
        protected virtual void InputManager_Connected(object sender, InputEventArgs e)
        {
        }

        protected virtual void InputManager_Disconnected(object sender, InputEventArgs e)
        {
        }
        #endregion
    }
}
