using UnityEngine;

namespace MelsaVo
{
    /// <summary>
    /// Moves this object between MinimumValue and MaximumValue in proportion to where the target
    /// sits, on one axis, between its minimum and maximum dependence values.
    /// </summary>
    public class TransformDependence : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Returns or sets a type
        /// </summary>
        [Space(20)]
        [SerializeField]
        private DependenceTypes type;

        /// <summary>
        /// Returns or sets a minimum value
        /// </summary>
        [Space(20)]
        [SerializeField]
        private Vector3 minimumValue;

        /// <summary>
        /// Returns or sets a maximum value
        /// </summary>
        [SerializeField]
        private Vector3 maximumValue;

        /// <summary>
        /// Returns or sets a target transform dependence
        /// </summary>
        [Space(20)]
        [SerializeField]
        private Transform targetTransformDependence;

        /// <summary>
        /// Returns or sets a minimum dependence value
        /// </summary>
        [Space(20)]
        [SerializeField]
        private Vector3 minimumDependenceValue;

        /// <summary>
        /// Returns or sets a maximum dependence value
        /// </summary>
        [SerializeField]
        private Vector3 maximumDependenceValue;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Returns or sets a type
        /// </summary>
        public DependenceTypes Type
        {
            get
            {
                // Returns value
                return type;
            }
            set
            {
                // Set value
                type = value;
            }
        }

        /// <summary>
        /// Returns or sets a minimum value
        /// </summary>
        public Vector3 MinimumValue
        {
            get
            {
                // Returns value
                return minimumValue;
            }
            set
            {
                // Set value
                minimumValue = value;
            }
        }

        /// <summary>
        /// Returns or sets a maxumum value
        /// </summary>
        public Vector3 MaximumValue
        {
            get
            {
                // Returns value
                return maximumValue;
            }
            set
            {
                // Set value
                maximumValue = value;
            }
        }

        /// <summary>
        /// Returns or sets a target transform dependence
        /// </summary>
        public Transform TargetTransformDependence
        {
            get
            {
                // Returns value
                return targetTransformDependence;
            }
            set
            {
                // Set value
                targetTransformDependence = value;
            }
        }

        /// <summary>
        /// Returns or sets a minimum dependence value
        /// </summary>
        public Vector3 MinimumDependenceValue
        {
            get
            {
                // Returns value
                return minimumDependenceValue;
            }
            set
            {
                // Set value
                minimumDependenceValue = value;
            }
        }

        /// <summary>
        /// Returns or sets a maximum dependence value
        /// </summary>
        public Vector3 MaximumDependenceValue
        {
            get
            {
                // Returns value
                return maximumDependenceValue;
            }
            set
            {
                // Set value
                maximumDependenceValue = value;
            }
        }

        #endregion Properties

        #region Main methods

        /// <summary>
        /// Only X and Y are handled; the other types leave the position unchanged. Vector3.Lerp
        /// clamps its factor to 0..1, so a target outside its range pins this object at one end.
        /// Example: dependence x from 0 to 10 with the target at 2.5 gives a factor of 0.25, a
        /// quarter of the way from MinimumValue to MaximumValue. The minimum and maximum dependence
        /// values must differ on the chosen axis, because their difference is the divisor.
        /// </summary>
        private void Update()
        {
            // Is type X
            if (Type == DependenceTypes.X)
            {
                // Get end length
                float endLenght = MaximumDependenceValue.x - MinimumDependenceValue.x;

                // Create new current length
                float currentLength = TargetTransformDependence.localPosition.x - MinimumDependenceValue.x;

                // Set a new pos
                transform.localPosition = Vector3.Lerp(MinimumValue, MaximumValue, currentLength / endLenght);
            }
            else if (Type == DependenceTypes.Y)
            {
                // Get end length
                float endLenght = MaximumDependenceValue.y - MinimumDependenceValue.y;

                // Create new current length
                float currentLength = TargetTransformDependence.localPosition.y - MinimumDependenceValue.y;

                // Set a new pos
                transform.localPosition = Vector3.Lerp(MinimumValue, MaximumValue, currentLength / endLenght);
            }
        }

        #endregion Main methods
    }

}

/// <summary>
/// This enumeration is responsible for depenece types
/// </summary>
public enum DependenceTypes
{
    X,
    Y,
    Z,
    XY,
    XZ,
    YZ
}
