/*
 * Adds nothing to ObstacleBase; all its behaviour comes from the base class.
 */
using UnityEngine;

public class CommonObs : ObstacleBase {
}
