/*
 * Polls a list of input commands each frame and turns their values into events. A value outside
 * the dead zone raises InputCommandDown, which repeats after each command's DelaiRepetition while
 * the input is held; a return inside the dead zone raises InputCommandUp. CurrentUnavailableInputs
 * maps each held or blocked command to the time elapsed since its last down event. Subclasses call
 * base.Update first and then add device-specific events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.Input
{
    /// <summary>
    /// Permet de faire la liaison entre les entrées claviers et les commandes
    /// </summary>
    public class InputManager
    {
        public event EventHandler<InputCommandEventArgs> InputCommandDown;
        public event EventHandler<InputCommandEventArgs> InputCommandUp;
        public event EventHandler<VectorCommandEventArgs> VectorCommand;
        public event EventHandler<InputEventArgs> Connected;
        public event EventHandler<InputEventArgs> Disconnected;

        public List<InputCommand> InputCommands { get; set; }

        /// <summary>
        /// A key is present while the command is held or blocked; its TimeSpan counts up toward
        /// DelaiRepetition.
        /// </summary>
        protected Dictionary<InputCommand, TimeSpan> CurrentUnavailableInputs { get; set; }

        public PlayerIndex? PlayerIndex { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// La valeur minimum pour qu'une entrée ait été détecté
        /// </summary>
        public float DeadZone { get; set; }

        /// <summary>
        /// Starts true, so a pad already connected at start raises no Connected event in
        /// InputManagerPad.
        /// </summary>
        public bool IsConnected { get; set; }

        /// <summary>
        /// Si null il utilisera les valeurs par défaut
        /// </summary>
        public InputManager(PlayerIndex? playerIndex, float deadZone, params InputCommand[] inputCommands)
        {
            PlayerIndex = playerIndex;

            // A null or empty params array gives an empty list rather than null.
            if (inputCommands != null && inputCommands.Length > 0)
                InputCommands = inputCommands.ToList();
            else
                InputCommands = new List<InputCommand>();

            CurrentUnavailableInputs = new Dictionary<InputCommand, TimeSpan>();

            IsActive = true;
            DeadZone = deadZone;
            IsConnected = true;
        }

        protected void OnInputCommandDown(InputCommandEventArgs e)
        {
            if (InputCommandDown != null)
                InputCommandDown.Invoke(this, e);
        }

        protected void OnInputCommandUp(InputCommandEventArgs e)
        {
            if (InputCommandUp != null)
                InputCommandUp.Invoke(this, e);
        }

        protected void OnVectorCommand(VectorCommandEventArgs e)
        {
            if (VectorCommand != null)
                VectorCommand.Invoke(this, e);
        }

        protected void OnConnected(InputEventArgs e)
        {
            if (Connected != null)
                Connected.Invoke(this, e);
        }

        protected void OnDisconnected(InputEventArgs e)
        {
            if (Disconnected != null)
                Disconnected.Invoke(this, e);
        }

        public virtual void Update(GameTime gameTime)
        {
            if (InputCommands != null && InputCommands.Count > 0 && IsActive)
            {
                foreach (InputCommand inputCommand in InputCommands)
                {
                    float value = inputCommand.GetValue(PlayerIndex);
                    // A command's own dead zone takes precedence over the manager's.
                    float deadZone = inputCommand.DeadZone.HasValue ? inputCommand.DeadZone.Value : DeadZone;

                    // Checked on both sides because values are signed: with a dead zone of 0.2,
                    // values of 0.15 and -0.15 count as released while -0.3 counts as pressed.
                    if (value > deadZone || value < -deadZone) //Car valeur entre -1 et 1
                    {
                        if (CurrentUnavailableInputs.ContainsKey(inputCommand))
                        {
                            // For a held command, this frame's elapsed time is added, and once the
                            // total reaches DelaiRepetition the entry is dropped so the check
                            // below fires again. With a 0.5 s delay and 16 ms frames, a held input
                            // fires every 32 frames; a zero delay refires every frame.
                            CurrentUnavailableInputs[inputCommand] = CurrentUnavailableInputs[inputCommand].Add(gameTime.ElapsedGameTime);

                            if (CurrentUnavailableInputs[inputCommand] >= inputCommand.DelaiRepetition)
                                CurrentUnavailableInputs.Remove(inputCommand);
                        }

                        // Reached on the first press or right after the delay has run out;
                        // resetting to zero restarts the repeat timer.
                        if (!CurrentUnavailableInputs.ContainsKey(inputCommand))
                        {
                            CurrentUnavailableInputs.Add(inputCommand, TimeSpan.Zero);

                            OnInputCommandDown(new InputCommandEventArgs(PlayerIndex, inputCommand.Command, value));
                        }
                    }
                    else
                    {
                        // Up fires only for commands that still have an entry, so idle inputs
                        // raise nothing; an entry added by Desactive also produces one Up here.
                        if (CurrentUnavailableInputs.ContainsKey(inputCommand))
                        {
                            CurrentUnavailableInputs.Remove(inputCommand);

                            OnInputCommandUp(new InputCommandEventArgs(PlayerIndex, inputCommand.Command, 0f));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears all entries and seeds each command's timer with duree, which Update then adds
        /// elapsed time to and compares with DelaiRepetition. Commands not held at the next Update
        /// raise InputCommandUp.
        /// </summary>
        public void Desactive(TimeSpan duree)
        {
            if (InputCommands != null && InputCommands.Count > 0)
            {
                CurrentUnavailableInputs.Clear();

                foreach (InputCommand inputCommand in InputCommands)
                {
                    CurrentUnavailableInputs.Add(inputCommand, duree);
                }
            }
        }
    }
}
