/*
 * Keeps game element components by name and groups them into named states, one of which is active.
 * Components are registered disabled and hidden, and InitializeState lists which registered names
 * belong to a state. SetState disables every component, then enables that state's ones: it
 * initialises each on first use, attaches the game's input managers and shows drawable ones.
 * Update runs only the active state's components, ordered by UpdateOrder, and Command events from
 * any registered component are re-raised by this manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.GamePlay.Templates;

namespace ALRIMEX.Library.GamePlay.GameElements
{
    public class GameComponentManager : GameElementService
    {
        // Méthodes publique
        public GameComponentManager(NNGame game)
            : base(game)
        {
            // States stays null until the first InitializeState, so a SetState call before that
            // fails with a null reference.
            Components = new Dictionary<string, GameElementComponent>();
        }
        // Evenement
        public event EventHandler<GameElementEventArgs> Command;
        protected void OnCommand(object sender, GameElementEventArgs e)
        {
            if (Command != null) Command(sender, e);
        }
        protected override void LoadContent()
        {

        }
        public override void Draw(GameTime gameTime)
        {

        }
        public override void Update(GameTime gameTime)
        {
            // Nothing is updated while the manager itself is disabled, but base.Update still runs.
            if (Enabled)
            {
                // The list comes from the active state, not from each component's Enabled flag.
                // The sort is stable, so components with equal UpdateOrder keep the order in which
                // the state lists them.
                List<GameElementComponent> components = GetActiveComponents().OrderBy(g => g.UpdateOrder).ToList();
                foreach (GameElementComponent component in components)
                {
                    component.Update(gameTime);
                }
            }
            base.Update(gameTime);
        }

        // Propriétés
        protected Dictionary<string, GameElementComponent> Components { get; set; }
        protected Dictionary<string, List<string>> States { get; set; } // Chaque status contien une liste de composant
        protected List<string> ActiveComponents
        {
            get
            {
                if (String.IsNullOrEmpty(ActiveState))
                    return null;
                // ActiveState can also be assigned directly. A name that was never initialised
                // then throws KeyNotFoundException here, and that assignment enables or disables
                // nothing.
                return States[ActiveState];
            }
        }
        public string ActiveState { get; set; }

        // Méthodes
        // Initialise les différents états avec chacun ses composants
        public void InitializeState(string state, params string[] componentsName)
        {
            // A state needs at least one name. Calling again with an existing state appends to its
            // list, so a name given twice is listed, and updated, twice.
            if (componentsName != null && componentsName.Count() != 0)
            {
                if (States == null) States = new Dictionary<string, List<string>>();
                if (!States.ContainsKey(state))
                {
                    States.Add(state, new List<string>());
                }
                foreach (string nom in componentsName)
                {
                    if (Components.ContainsKey(nom))
                    {
                        States[state].Add(nom);
                    }
                    else
                    {
                        // When this throws, the names checked before the unknown one stay added
                        // and the state entry already exists.
                        throw new Exception(String.Format("Le composant {0} n'existe pas", nom));
                    }

                }
            }
            else
            {
                throw new Exception("Impossible de créer un état sans composant");
            }
        }
        // Change l'état actif
        public void SetState(string state)
        {
            if (States.ContainsKey(state))
            {
                // Disabling everything first removes input handlers from all registered
                // components, so a component in both the old and new state has its handlers
                // removed and then added again.
                DisableAllComponents();
                foreach (string nom in States[state])
                {
                    EnableComponent(nom);
                }
                // ActiveState changes only after the state's components are enabled; an unknown
                // state leaves everything as it was.
                ActiveState = state;
            }
            else
            {
                throw new Exception(String.Format("L'état {0} n'existe pas", state));
            }
        }
        // Ajoute un composant
        public void AddGameComponent(string name, DrawableGameElementComponent component)
        {
            // A drawable component starts hidden; the general overload then disables it and
            // subscribes to its Command event.
            component.IsVisible = false;
            AddGameComponent(name, (GameElementComponent)component);
        }
        public void AddGameComponent(string name, GameElementComponent component)
        {
            component.Enabled = false;
            // A duplicate name makes Dictionary.Add throw after the component is already disabled
            // and before its Command event is subscribed.
            Components.Add(name, component);
            component.Command += GameElementComponent_Command;
        }
        protected void EnableComponent(string name)
        {
            if (Components != null && Components.ContainsKey(name))
            {
                // Initialize runs only the first time a component is enabled, checked through
                // IsInitialized.
                if (!Components[name].IsInitialized) Components[name].Initialize();

                Components[name].Enabled = true;
                if (Game.InputManagers != null)
                {
                    // Every input manager of the game is added on each enable and removed again by
                    // DisableComponent.
                    Game.InputManagers
                        .ForEach(i =>
                        {
                            Components[name].AddInputHandler(i);
                        });
                }

                if (Components[name] is DrawableGameElementComponent)
                {
                    ((DrawableGameElementComponent)Components[name]).IsVisible = true;
                }
            }
            else
            {
                throw new Exception(String.Format("Le composant {0} n'existe pas", name));
            }
        }
        protected void DisableComponent(string name)
        {
            if (Components != null && Components.ContainsKey(name))
            {
                Components[name].Enabled = false;
                if (Game.InputManagers != null)
                {
                    Game.InputManagers
                        .ForEach(i =>
                        {
                            Components[name].RemoveInputHandler(i);
                        });
                }

                if (Components[name] is DrawableGameElementComponent)
                {
                    ((DrawableGameElementComponent)Components[name]).IsVisible = false;
                }
            }
            else
            {
                throw new Exception(String.Format("Le composant {0} n'existe pas", name));
            }
        }
        protected void DisableAllComponents()
        {
            if (Components != null)
            {
                foreach (string name in Components.Keys)
                {
                    DisableComponent(name);
                }
            }
        }
        public List<GameElementComponent> GetActiveComponents()
        {
            List<GameElementComponent> components = new List<GameElementComponent>();
            if (ActiveComponents != null)
            {
                foreach (string nom in ActiveComponents)
                {
                    components.Add(Components[nom]);
                }
            }
            return components;
        }
        public List<DrawableGameElementComponent> GetActiveDrawableComponents()
        {
            // Same selection as GetActiveComponents, keeping only drawable components, in the
            // order the state lists them.
            List<DrawableGameElementComponent> components = new List<DrawableGameElementComponent>();
            if (ActiveComponents != null)
            {
                foreach (string nom in ActiveComponents)
                {
                    if (Components[nom] is DrawableGameElementComponent)
                    {
                        components.Add((DrawableGameElementComponent)Components[nom]);
                    }
                }
            }
            return components;
        }
        public GameElementComponent GetComponent(string name)
        {
            if (Components != null && Components.ContainsKey(name))
            {
                return Components[name];
            }
            throw new Exception(String.Format("Le composant {0} n'existe pas", name));
        }
        public T GetComponent<T>() where T:GameElementComponent
        {
            return GetComponent<T>(null);
        }
        public T GetComponent<T>(string name) where T : GameElementComponent
        {
            // With no name, exactly one registered component of type T must exist; none or several
            // throw.
            if (String.IsNullOrEmpty(name))
            {
                if (Components != null && Components.Count > 0)
                {
                    List<T> components = new List<T>();
                    foreach (GameElementComponent component in Components.Values)
                    {
                        if (component is T)
                        {
                            components.Add((T)component);
                        }
                    }
                    if (components.Count == 1) return components[0];
                    if (components.Count > 1) throw new Exception(String.Format("Plusieurs composants de type {0} existe", typeof(T).Name));
                }
                throw new Exception(String.Format("Aucun composant de type {0} n'existe", typeof(T).Name));
            }
            else
            {
                // The named component is cast to T, so a component of another type throws
                // InvalidCastException.
                if (Components != null && Components.ContainsKey(name)) return (T)Components[name];
                throw new Exception(String.Format("Le composant {0} n'existe pas", name));
            }
        }

        // Méthodes privées
        protected void GameElementComponent_Command(object sender, GameElementEventArgs e)
        {
            // The original sender is kept, so handlers of this manager's Command see the component
            // that raised it.
            OnCommand(sender, e);
        }
    }
}
