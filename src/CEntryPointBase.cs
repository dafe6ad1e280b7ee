/*
 * Gives Unity scene scripts a base for cloning objects through MonoBehaviour's Instantiate. One
 * overload takes a caller-chosen position and rotation; the other uses a fixed default position
 * and no rotation.
 */
using UnityEngine;

namespace Telvefen {

public abstract class CEntryPointBase : MonoBehaviour {

	//=====================================
	// PellBase側からインスタンスとして自動生成されるゲームオブジェクトの元の普遍的なゲームオブジェクトを生成する
	public Object UnityInstantiate( Object obj, Vector3 pos, Quaternion rot ) {
		var objCopy = Instantiate( obj, pos, rot );
		return objCopy;
	}

	//＊Instantiate( obj, v_pos, v_rot );は、例えばEntryPoint側ではGameObject.Instantiate(obj, v_pos, v_rot);、PellBase上ではInstantiate( obj, v_pos, v_rot );と呼べば、どちらからも実行することができるメソッド。
	public Object UnityInstantiate( Object obj ) {
		var objCopy = Instantiate( obj, new Vector3( 480f, -272f, -1 ), Quaternion.identity );
		return objCopy;
	}
}

}
