using UnityEngine;

/// <summary>
/// The missiles of MissilePool's MULTI list: they fly and hit as MissileController does and always
/// go back to that list.
/// </summary>
public class MultiMissileController : MissileController {

	protected override void Awake() {
		base.Awake();
		type = MissilePool.Type.MULTI;
	}
}
