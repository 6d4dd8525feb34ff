// A stand-in for the Live2D Cubism SDK, not the real thing: a model is only its parameter values, nothing is drawn.
using UnityEngine;

namespace Live2D.Cubism.Core
{
    public class CubismParameter
    {
        public float Value;
    }

    /// <summary>
    /// A MonoBehaviour in the SDK; here only a Component, so frames never reach it.
    /// </summary>
    public class CubismModel : Component
    {
        public CubismParameter[] Parameters;
    }
}
