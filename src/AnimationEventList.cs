/*
 * Wraps a public, mutable list of AnimationEventDetail entries, created empty with each instance.
 */
using UnityEngine;
using System.Collections.Generic;

class AnimationEventList {
	public List<AnimationEventDetail> list = new List<AnimationEventDetail>();

}
