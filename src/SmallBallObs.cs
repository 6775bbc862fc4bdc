/*
 * Adds nothing to BallObs; all of its behaviour is inherited.
 */
using DG.Tweening;
using UnityEngine;

public class SmallBallObs : BallObs
{
}
