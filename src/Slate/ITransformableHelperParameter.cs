using UnityEngine;

namespace Slate{

    //Common stuff. Used for both 'Position' and 'Look' ParameterClasses
    public interface ITransformableHelperParameter {

        /// <summary>
        /// True only when no transform is assigned, so the stored vector is used.
        /// </summary>
        bool useAnimation { get; }
        TransformSpace space { get; }
        Transform transform { get; }
        Vector3 value { get; }
    }
}
