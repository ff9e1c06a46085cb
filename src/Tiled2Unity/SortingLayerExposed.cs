/*
 * Declares an empty Tiled2Unity component class with no fields or behavior.
 */
using UnityEngine;

namespace Tiled2Unity 
{
    public class SortingLayerExposed : MonoBehaviour 
    { 

    }
}
