/*
 * Holds a single private IsSolid flag, set once through the constructor.
 */
namespace ALRIMEX.Library.IA
{
    public class PhysicParameters
    {
        #region // Propriétés

        private bool IsSolid { get; set; }
        #endregion

        #region // Constructeur

        public PhysicParameters(bool isSolid)
        {
            IsSolid = isSolid;
        }
        #endregion
    }
}
