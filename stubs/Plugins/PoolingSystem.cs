// Stand-in for the PoolingSystem plug-in's component type (global namespace): the game only declares a
// field of this type, so the type is all there is.
using UnityEngine;

public class PoolingSystem : MonoBehaviour { }
