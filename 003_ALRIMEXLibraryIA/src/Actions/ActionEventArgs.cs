/*
 * Event data holding one Name string; EventAction builds it from its own name each time it
 * executes.
 */
using System;

namespace ALRIMEX.Library.IA.Actions
{
    public class ActionEventArgs : EventArgs
    {
        #region // Propriétés

        public string Name { get; set; }

        #endregion

        #region // Constructeur

        public ActionEventArgs(string name)
            : base()
        {
            Name = name;
        }

        #endregion
    }
}
