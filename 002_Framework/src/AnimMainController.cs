/*
 * Plays the Spine "move" animation two seconds after start and every five seconds after, returning
 * to looping "normal" whenever an animation completes.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class AnimMainController : MonoBehaviour
{
	public SkeletonGraphic skeleton;
	private void Start()
	{
		skeleton.AnimationState.Complete += AnimComplete;
		Invoke("ChayAnim", 2);
	}

	private void ChayAnim()
	{
		skeleton.AnimationState.SetAnimation(0, "move", false);
		// Reschedules itself, so the cycle never stops.
		Invoke("ChayAnim", 5);
	}

	private void AnimComplete(TrackEntry entry)
	{
		skeleton.AnimationState.SetAnimation(0, "normal", loop: true);
	}
}
