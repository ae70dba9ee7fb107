/*
 * Grey sprite whose type always reads as Sliced and is always set to Sliced, whatever value is
 * assigned.
 */
using UnityEngine;

public class UISlicedSpriteGrey : UISpriteGrey {

	public override Type type {
		get {
			if( base.type != Type.Sliced )
				base.type = Type.Sliced;
			return base.type;
		}
		
		set {
			base.type = Type.Sliced;
		}
	}

}
