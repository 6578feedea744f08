/*
 * Holds the SpriteBatch state for one drawing pass, plus the Name that components use to join that
 * pass. Equality and hashing both depend on Name alone, so two instances with different states but
 * the same Name compare equal.
 */
#region using Directives
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
#endregion

namespace ALRIMEX.Library.GamePlay.Drawing
{
    public class DrawingParameters
    {
        #region Propriétés
        public string Name { get; set; }
        public BlendState BlendState { get; set; }
        public SpriteSortMode SpriteSortMode { get; set; }
        public SamplerState SamplerState { get; set; }
        public DepthStencilState DepthStencilState { get; set; }
        public RasterizerState RasterizerState { get; set; }
        /// <summary>
        /// Optional. When it is null, DrawingManager begins the batch without a transform.
        /// </summary>
        public Matrix? TransformationMatrix { get; set; }
        #endregion
        #region Constructors

        public DrawingParameters(string name, BlendState blendState,  SpriteSortMode spriteSortMode, SamplerState samplerState, DepthStencilState depthStencilState, RasterizerState rasterizerState, Matrix? transformationMatrix = null)
        {
            Name = name;
            BlendState = blendState;
            SpriteSortMode = spriteSortMode;
            SamplerState = samplerState;
            DepthStencilState = depthStencilState;
            RasterizerState = rasterizerState;
            TransformationMatrix = transformationMatrix;
        }
        #endregion
        #region Heritages de Object
        public override bool Equals(object obj)
        {
            // Names are compared ordinally and case-sensitively. Any object that is not a
            // DrawingParameters falls back to reference equality.
            if (obj != null && obj is DrawingParameters)
            {
                DrawingParameters drawingParameters = (DrawingParameters)obj;
                return drawingParameters.Name == this.Name;
            }
            else
                return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            // Name must be set before hashing, because a null Name makes this call throw.
            return Name.GetHashCode();
        }
        #endregion
    }
}
